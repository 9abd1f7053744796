/*
 * State machine for a character's animation states. AddState links each state to this system
 * before registering it and only then calls Init, so Init can already reach animSystem.
 */
using UnityEngine;

public class AnimSystem : FBStateMachine
{
	public Character character { get; set; }
	
	/// <summary>
	/// The empty default delegate lets OnAnimPlay raise the event with no null check.
	/// </summary>
	public event System.Action<string> onAnimPlay = delegate(string a) {};
	public string lastAnimName { get; private set; }
	
	public void AddState(AnimState state)
	{
		state.animSystem = this;
		base.AddState(state);
		state.Init ();
	}
	
	public void OnAnimPlay(string animName)
	{
		onAnimPlay(animName);
		lastAnimName = animName;
	}
}
