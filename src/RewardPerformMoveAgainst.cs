/*
 * Adds a step when m_Opponent's take-ball command is aborted while the ball holder's last command
 * is one of m_UpgradeCommands. The ball holder is the attached player, or else the last carrier.
 * With the base goal step, the reward completes in two.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardPerformMoveAgainst : FBReward
{	
	Command m_TakeBall;
	public List<Command> m_UpgradeCommands;
	public GridOpponent m_Opponent;
	
	public override void Awake () {
		base.Awake ();
		// This is a static event, so OnDestroy removes the handler.
		CommandTakeBall.m_EventAborted += this.OnTakeBallAborted;
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		m_StepsToComplete = 2;
	}
	
	void OnDestroy ()
	{
		CommandTakeBall.m_EventAborted -= OnTakeBallAborted;
	}
	
	void OnTakeBallAborted (Command command)
	{
		Player player = Ball.instance.GetAttachedCharacter() as Player;
		if (player == null)
		{
			//Handle the ball having flown out of play
			player = Ball.instance.lastBallCarier;
		}
		
		// An abort by any other player, or no holder found, also ends in the warning branch.
		if(player != null && m_UpgradeCommands!=null && m_Opponent==command.player){
			if(RewardPerformMove.IsValidCommand(m_UpgradeCommands, player.LastCommand())){
				Debug.Log("Achieved TakeBall Aborted");
				AddProgress("TakeBall Aborted");
			}
		}else{
			Debug.LogWarning("There are some missing refernces in the RewardPerformMoveAgainst game object.");
		}
	}
}
