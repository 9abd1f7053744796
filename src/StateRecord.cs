using UnityEngine;

/// <summary>
/// The player plans the moves, turn by turn, through the Recorder. Ends when the Recorder stops:
/// with the ball still ours the moves are played, and with an opponent holding it after the
/// opponents' turn the level is failed.
/// </summary>
public class StateRecord : StateGameFlow {
	private bool m_Failed;

	public StateRecord()
	{
		m_ID = (int)GameFlow.State.Record;
	}

	public override void Begin()
	{
		m_Failed = false;

		Recorder recorder = Recorder.instance;
		recorder.gameObject.active = true;
		recorder.enabled = true;
		recorder.m_EventOpponentTurnEnded += OnOpponentTurnEnded;

		foreach (Character character in Character.instances)
		{
			character.StartRecording();
		}
		Ball.instance.StartRecording();
		recorder.StartRecording();

		// Broadcast last, so listeners find the Recorder already recording.
		base.Begin();
	}

	public override int Update()
	{
		if (m_Failed)
		{
			return (int)GameFlow.State.RecordFailed;
		}
		if (!Recorder.instance.isRecording)
		{
			return (int)GameFlow.State.RecordToPlay;
		}
		return base.Update();
	}

	public override void End()
	{
		Recorder.instance.m_EventOpponentTurnEnded -= OnOpponentTurnEnded;
	}

	/// <summary>
	/// Asked after each opponents' turn; false stops the recording. A take-ball move lets go of the
	/// ball as it ends, so a loose ball counts as held by its last carrier.
	/// </summary>
	bool OnOpponentTurnEnded()
	{
		Character holder = Ball.instance.GetAttachedCharacter() ?? Ball.instance.lastBallCarier;
		m_Failed = holder != null && !holder.isPlayer;
		return !m_Failed;
	}
}
