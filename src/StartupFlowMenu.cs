/*
 * Menu state that starts the "Music"-tagged audio and restores the system sleep timeout.
 */
using UnityEngine;

public class StartupFlowMenu : StartupFlowState
{
	public override void Begin(int prevState)
	{
		base.Begin(prevState);
		GameObject.FindWithTag("Music").audio.Play();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
}
