/*
 * Needs one step for each listed opponent whose tackle fails, plus the base goal step.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardTriggerFail : FBReward
{
	public List<Player> m_Opponents;
	
	public override void Awake () {
		base.Awake ();
		FBGameManager.instance.events.onTackleFail += OnTackleFail;
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		// The step count is fixed from the list size before entries are removed.
		m_StepsToComplete = m_Opponents.Count+1;
	}
	
	void OnTackleFail (GameEvents.Args args)
	{
		if (m_Opponents.Contains(args.command.player)) {
			m_Opponents.Remove(args.command.player);
			Debug.Log("Trigger of "+args.command.player.gameObject.name+" triggered.");
			// Names stay distinct: with two listed, the first fail adds "1-" and the name.
			AddProgress(m_Opponents.Count+"-"+args.command.player.gameObject.name);
		}
	}
}
