/*
 * Completes when three different players each pass, the ball then reaches one of them, and a goal
 * is scored. A repeat passer before three are collected clears the set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RewardTrianglePass : FBReward
{
private HashSet<Player> m_PassMade;
	
	public override void Awake()
	{
		base.Awake();
		FBGameManager.instance.events.onPassMade += OnPassMade;
		FBGameManager.instance.events.onBallAttach += OnBallAttach;
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		m_StepsToComplete = 2;
		m_PassMade = new HashSet<Player>();
	}
	
	public void OnPassMade( GameEvents.Args args ) {
		print("pass made by :"+args.player.gameObject.name);
		// Once three players are in, repeat passes no longer reset, and adding one again leaves
		// the count at three.
		if(m_PassMade.Contains(args.player) && m_PassMade.Count < 3){
			print("reseting progress");
			Reset();
			return;
		}
		m_PassMade.Add(args.player);
		print(m_PassMade.Count);
	}
	
	public void OnBallAttach( GameEvents.Args args ) {
		if (m_PassMade.Contains(args.player) && m_PassMade.Count == 3) {
			AddProgress("MadeTriangle");
			return;
		}
	}
	
	void Reset() {
		m_PassMade.Clear();
	}
}
