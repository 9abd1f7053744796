/*
 * State machine for the startup screens, entered at the Start state.
 */
using UnityEngine;

public class StartupFlow : StateMachine
{
	public enum State
	{
		Start   = 0,
		Loading = 1,
		IntroMovie = 2,
		Menu    = 3,
	}

	protected override void Start()
	{
		base.Start();
		SetState((int)State.Start);
	}

}
