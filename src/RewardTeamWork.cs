using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RewardTeamWork : FBReward
{
	HashSet<Player> m_PassedTo;
	int m_PlayerCount;

	public override void Awake ()
	{
		base.Awake ();
		FBGameManager.instance.events.onBallAttach += OnBallAttach;
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		m_StepsToComplete = 2;
	}
	
	public override void Start ()
	{
		base.Start ();
		// The count is taken once at Start and covers players that are not GridOpponents.
		m_PlayerCount = Character.instances.Count (c => c is Player && !(c is GridOpponent));
		m_PassedTo = new HashSet<Player>();
	}
	
	public void OnBallAttach( GameEvents.Args args ) {
		// The set ignores repeat receivers, and opponents are not counted. The step counts once
		// every counted player has had the ball.
		if (args.player is GridOpponent) { return; }
		m_PassedTo.Add(args.player);

		if (m_PassedTo.Count == m_PlayerCount) {
			AddProgress ("PassedToAll");
		}
	}
}
