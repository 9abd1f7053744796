/*
 * Dribble variant whose two overrides only call the CommandDribble versions.
 */
using UnityEngine;

public class CommandFlickRun : CommandDribble
{
	protected override Vector3 CurveDir()
	{
		return base.CurveDir();
	}

	protected override void PlayAnim()
	{
		base.PlayAnim();
	}
}
