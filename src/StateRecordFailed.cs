using UnityEngine;
using System;

/// <summary>
/// An opponent won the ball while the moves were planned: says so, shows who has the ball, and
/// after 2 s starts the level again.
/// </summary>
public class StateRecordFailed : StateGameFlow {
	public static event Action g_onLevelFailed;

	private float m_Timer;
	private GameObject m_ResultText;

	public StateRecordFailed()
	{
		m_ID = (int)GameFlow.State.RecordFailed;
	}

	public override void Begin()
	{
		base.Begin();

		m_Timer = 2f;
		if (g_onLevelFailed != null)
		{
			g_onLevelFailed();
		}

		m_ResultText = GameObject.FindWithTag("GUIResult");
		if (m_ResultText)
		{
			// Interceptions and saves log an event; a tackle takes the ball without one.
			bool intercepted = GameFlow.instance.lastGameEvent == GameFlow.GameEvent.BallIntercepted;
			UILabel label = m_ResultText.GetComponent<UILabel>();
			label.text = intercepted ? "Oh no! Intercepted!" : "Oh no! Tackled!";
			label.enabled = true;
		}

		CameraFail cameraFail = Camera.main.GetComponent<CameraFail>();
		Character holder = Ball.instance.GetAttachedCharacter();
		if (cameraFail)
		{
			cameraFail.StartAnimation(holder ? holder.gameObject : Ball.instance.gameObject);
		}
	}

	public override int Update()
	{
		m_Timer -= Time.deltaTime;
		if (m_Timer < 0f)
		{
			// Try again - reloads the level
			FBGameManager.instance.ReloadLevel();
			return (int)GameFlow.State.LoadLevel;
		}
		return base.Update();
	}

	public override void End()
	{
		if (m_ResultText)
		{
			m_ResultText.SetActiveRecursively(false);
		}
	}
}
