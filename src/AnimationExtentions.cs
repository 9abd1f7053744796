/*
 * Adds Animation.ContainsClip, which walks the animation's states and returns true on the first
 * whose name equals clipName, false otherwise.
 */
using UnityEngine;

public static class AnimationExtentions 
{
	public static bool ContainsClip(this Animation anim, string clipName)
	{
		foreach(AnimationState state in anim)
		{
			if (state.name == clipName)
			{
				return true;
			}
		}
		
		return false;
	}
}
