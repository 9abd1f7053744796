/*
 * Completes when one player records the commands of m_Commands in order with no wrong command
 * between them, and a goal is scored. Each recorded command starts, advances or resets the
 * sequence. The first matching command also sets the player whose commands are followed.
 */
using UnityEngine;
using System.Collections.Generic;
public class RewardMoveSequence : FBReward {

	public List<Command> m_Commands;
	
	bool m_Started;
	int m_SequenceProgress;
	Player m_Player;
	
	public override void Awake () {
		base.Awake();
		FBGameManager.instance.events.onEndRecordCommand += OnEndRecordCommand;
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		m_StepsToComplete = 2;
		m_Started = false;
		m_SequenceProgress = 0;
	}

	void OnEndRecordCommand (GameEvents.Args args)
	{
		// Tracking stops as soon as any progress exists, a goal included.
		if (progress > 0) { return; }
		
		// The command that starts the sequence is matched again below and advances it to 1. For
		// [Pass, Shoot], Pass gives 1, Shoot gives 2, and the step is added.
		if( SameCommand(args.command, m_Commands[0]) && m_SequenceProgress == 0)
		{
			Debug.Log("Starting sequence");
			m_Started = true;
			m_Player = args.command.player;
		}
		
		// Before a start m_Player is null, so commands from any player return here.
		if(m_Player != args.command.player) return;
		
		if( m_Started && m_SequenceProgress < m_Commands.Count )
		{
			if( SameCommand(args.command, m_Commands[m_SequenceProgress] ) )
			{
				m_SequenceProgress++;
				Debug.Log("Adding sequence progress");
			}
			else {
				Debug.Log("Restarting sequence progress");
				m_Started = false;
				m_SequenceProgress = 0;
				m_Player = null;
			}
		}
		
		if( m_Started && m_SequenceProgress == m_Commands.Count ) {
			Debug.Log("Completed moves");
			AddProgress("Completed moves");
		}
	}

	bool SameCommand (Command c1, Command c2)
	{
		// True when c1 is of c2's runtime type or derives from it.
		return c2.GetType().IsInstanceOfType(c1);
	}
}
