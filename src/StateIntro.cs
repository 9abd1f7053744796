/*
 * Activates the object tagged Intro and plays its animation only while FBGameManager's skipIntro
 * is false, then sets it; later entries finish the animation at once. The Recorder is switched
 * off. With no running animation the state waits 0.2 s of real time, otherwise until the intro is
 * done, then goes to CostumeCamera.
 */
using UnityEngine;

public class StateIntro : StateGameFlow {
	private Intro m_Intro;
	private float m_TimeStarted;

	public StateIntro()
	{
		m_ID = (int)GameFlow.State.Intro;
	}

	public override void Begin ()
	{
		base.Begin ();
		GameObject introObj = GameObject.FindWithTag("Intro");
		if(introObj != null)
		{
			introObj.SetActiveRecursively(true);
			m_Intro = introObj.GetComponent<Intro>();
			if(! FBGameManager.instance.skipIntro)
			{
				m_Intro.StartAnimation();
				FBGameManager.instance.skipIntro = true;
			}
			else
			{
				m_Intro.AnimationDone();
				m_Intro = null;
			}
		}

		Recorder.instance.enabled = false;
        Recorder.instance.gameObject.active = false;
		m_TimeStarted = Time.realtimeSinceStartup;
	}

	public override int Update ()
	{
		if (m_Intro == null)
		{
			// give the UI at least 200 ms to render
			if (Time.realtimeSinceStartup - m_TimeStarted > 0.2f)
			{
				return (int)GameFlow.State.CostumeCamera;
			}
		}
		else if(m_Intro.isDone)
		{
			return (int)GameFlow.State.CostumeCamera;
		}

		return base.Update ();
	}
	
}
