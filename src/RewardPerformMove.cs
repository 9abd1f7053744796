/*
 * Counts recorded commands that finished as Done and match a type in m_Commands. On ball triggers
 * it adds a counter step once that count meets m_UseNumber, exactly or at least depending on
 * m_CanUseMore.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class RewardPerformMove : FBReward {
	public List<Command> m_Commands;
	public int m_UseNumber = 1;
	public bool m_CanUseMore = true;
	int m_Used;
	
	public override void Awake () {
		base.Awake();
		FBGameManager.instance.events.onEndRecordCommand += OnEndRecordCommand;
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		// A use number of zero forces the exact test, so the step comes only when no listed move
		// was used.
		m_CanUseMore = m_UseNumber == 0 ? false : m_CanUseMore;
		
		// The goal's base counter step plus the use check's step make two.
		m_StepsToComplete = 2;
	}
	
	
	void OnEndRecordCommand (GameEvents.Args args) {
		Command c = args.command;
		if (IsValidCommand (m_Commands, c) && c.m_Result == Command.RecordResult.Done) {
			m_Used++;
			Debug.Log("Used a move!"+c.GetType().FullName);
		}
	}
	
	public override void OnBallTriggerEnter( GameEvents.Args args )
	{
		base.OnBallTriggerEnter( args );
		if (m_CanUseMore) {
			if (m_Used >= m_UseNumber) {
				AddProgress ();
			}
		} else {
			if (m_Used == m_UseNumber) {
				AddProgress();
			}
		}
	}

	public static bool IsValidCommand (IList<Command> validCommands, Command command)
	{
		// A command matches when it has a listed command's runtime type or derives from it. An
		// empty list matches nothing.
		return validCommands.Any(c => c.GetType().IsInstanceOfType(command));
	}
}
