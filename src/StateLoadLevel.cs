/*
 * Entered while a scene loads: it keeps the screen awake, mutes audio, and waits until Unity stops
 * loading and 0.5 s of real time has passed, then goes to Intro. End reports the loaded level to
 * the game manager, fades the screen up, resets time scale and restores volume.
 */
using UnityEngine;

public class StateLoadLevel : StateGameFlow {
	private float m_TimeStarted;

	public StateLoadLevel()
	{
		m_ID = (int)GameFlow.State.LoadLevel;
	}

	public override void Begin()
	{
		base.Begin();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        m_TimeStarted = Time.realtimeSinceStartup;
		Hardware.SetVolume(0.0f);
	}
	
	public override int Update()
	{
		// wait until Unity has finished loading
		if (!Application.isLoadingLevel &&
            Time.realtimeSinceStartup - m_TimeStarted > 0.5f)
		{
			return (int)GameFlow.State.Intro;
		}
		
		return base.Update();
	}
	
	public override void End ()
	{
		FBGameManager.instance.OnLevelWasLoaded(FBGameManager.instance.currentLevelIndex);

		GameObject screenFade = GameObject.FindWithTag("ScreenFade");
		if( screenFade ) {
			screenFade.GetComponent<ScreenFade>().FadeUp(1);
		}
		Time.timeScale = 1;
		Hardware.SetVolume(1.0f);
	}
}
