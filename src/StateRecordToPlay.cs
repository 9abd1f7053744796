using UnityEngine;

/// <summary>
/// Fades to black, puts everyone back where the round started, and fades up on the play camera.
/// </summary>
public class StateRecordToPlay : StateGameFlow {
	private float m_FadeTime = 0.5f;
	private float m_Timer;
	private ScreenFade m_Fade;

	public StateRecordToPlay()
	{
		m_ID = (int)GameFlow.State.RecordToPlay;
	}

	public override void Begin()
	{
		base.Begin();

		// Events logged by the previews must not decide how the level ends.
		GameFlow.instance.ClearLastGameEvent();

		m_Timer = m_FadeTime;
		GameObject screenFade = GameObject.FindWithTag("ScreenFade");
		m_Fade = screenFade ? screenFade.GetComponent<ScreenFade>() : null;
		if (m_Fade)
		{
			m_Fade.FadeDown(m_FadeTime);
		}
	}

	public override int Update()
	{
		m_Timer -= Time.deltaTime;
		if (m_Timer > 0.0f)
		{
			return base.Update();
		}

		foreach (Character character in Character.instances)
		{
			character.EndRecording();
		}
		// After the characters, so the ball goes back to its first holder where that one stands.
		Ball.instance.EndRecording();

		CameraPlay cameraPlay = Camera.main.GetComponent<CameraPlay>();
		if (cameraPlay)
		{
			cameraPlay.StartAnimation(Ball.instance.gameObject);
		}
		if (m_Fade)
		{
			m_Fade.FadeUp(m_FadeTime);
		}
		return (int)GameFlow.State.Play;
	}
}
