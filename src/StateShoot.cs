using UnityEngine;

/// <summary>
/// Shooting in the play phase: the shooter aims in slow motion. A finished aim is handed to the
/// shooter as its next command at normal speed; a cancelled one starts again. The level ends with
/// the shot's outcome, or when the shot's time has run out.
/// </summary>
public class StateShoot : StateGameFlow {
	private Player m_Shooter;
	private CommandShoot m_Command;
	private bool m_Aiming;

	public StateShoot()
	{
		m_ID = (int)GameFlow.State.Shoot;
	}

	public override void Begin()
	{
		base.Begin();

		m_Shooter = Recorder.instance.shooter;
		StartAim();
	}

	public override int Update()
	{
		if (m_Aiming)
		{
			Command.RecordResult result = m_Command.UpdateRecord();
			if (result == Command.RecordResult.Done)
			{
				m_Aiming = false;
				m_Command.EndRecord(false);
				m_Shooter.AddCommand(m_Command);
				Time.timeScale = 1f;
			}
			else if (result != Command.RecordResult.NotDone)
			{
				FBGameManager.instance.events.OnEndRecordCommand(m_Command);
				GameObject.Destroy(m_Command.gameObject);
				StartAim();
			}
		}
		else if (CommandShoot.lastShootCommand == m_Command && m_Command.timeLeft <= 0f)
		{
			return (int)GameFlow.State.LevelEnd;
		}
		return base.Update();
	}

	public override int OnGameEvent(GameFlow.GameEvent gameEvent)
	{
		if (gameEvent != GameFlow.GameEvent.None)
		{
			return (int)GameFlow.State.LevelEnd;
		}
		return base.OnGameEvent(gameEvent);
	}

	public override void End()
	{
		if (m_Aiming)
		{
			m_Aiming = false;
			FBGameManager.instance.events.OnEndRecordCommand(m_Command);
			GameObject.Destroy(m_Command.gameObject);
		}
		Time.timeScale = 1f;
	}

	/// <summary>
	/// A cancelled aim hands the camera back to the scroll camera, so each aim takes it again.
	/// </summary>
	void StartAim()
	{
		CameraShoot cameraShoot = Camera.main.GetComponent<CameraShoot>();
		if (cameraShoot)
		{
			cameraShoot.StartAnimation(m_Shooter.gameObject);
		}
		m_Command = Recorder.instance.StartRecordCommand(Command.BaseType.Shoot, m_Shooter) as CommandShoot;
		m_Aiming = m_Command != null;
	}
}
