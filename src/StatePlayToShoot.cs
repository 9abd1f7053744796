using UnityEngine;

/// <summary>
/// Shooting in the play phase: as the players' moves run out, time slows to m_SlowTimeScale over
/// m_BlendTime real seconds while the shoot camera closes in on the shooter.
/// </summary>
public class StatePlayToShoot : StateGameFlow {
	private float m_SlowTimeScale = 0.2f;
	private float m_BlendTime = 0.5f;
	private float m_TimeStarted;

	public StatePlayToShoot()
	{
		m_ID = (int)GameFlow.State.PlayToShoot;
	}

	public override void Begin()
	{
		base.Begin();

		m_TimeStarted = Time.realtimeSinceStartup;
		CameraShoot cameraShoot = Camera.main.GetComponent<CameraShoot>();
		if (cameraShoot)
		{
			cameraShoot.StartAnimation(Recorder.instance.shooter.gameObject);
		}
	}

	public override int Update()
	{
		// Real time, since the time scale itself is being changed.
		float t = (Time.realtimeSinceStartup - m_TimeStarted) / m_BlendTime;
		Time.timeScale = Mathf.Lerp(1f, m_SlowTimeScale, t);
		if (t >= 1f)
		{
			return (int)GameFlow.State.Shoot;
		}
		return base.Update();
	}

	public override int OnGameEvent(GameFlow.GameEvent gameEvent)
	{
		// As in play, any event ends the level, at normal speed.
		if (gameEvent != GameFlow.GameEvent.None)
		{
			Time.timeScale = 1f;
			return (int)GameFlow.State.LevelEnd;
		}
		return base.OnGameEvent(gameEvent);
	}
}
