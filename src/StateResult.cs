using UnityEngine;

/// <summary>
/// The level is won and over. Entering it makes the in-game menu show the result screen, whose
/// buttons leave the level; play is over, so the screen may sleep again.
/// </summary>
public class StateResult : StateGameFlow {
	public StateResult()
	{
		m_ID = (int)GameFlow.State.Result;
	}

	public override void Begin()
	{
		base.Begin();

		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
}
