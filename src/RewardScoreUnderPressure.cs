/*
 * When a shot starts, counts a step if any tackle grid cell lies within three quarters of a grid
 * size of the shooter. A goal adds the second step.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RewardScoreUnderPressure : FBReward
{
	public List<GridOpponent> m_Opponents;
	
	public override void Awake ()
	{
		base.Awake ();
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		FBGameManager.instance.events.onStartRecordCommand += OnStartRecordCommand;
		m_StepsToComplete = 2;
	}
	
	void OnStartRecordCommand (GameEvents.Args args)
	{
		CommandShoot shootCommand = args.command as CommandShoot;
		if (shootCommand == null) { return; }
		
		Vector3 shootPosition = shootCommand.player.transform.position;
		IList<GridMove> moves;
		// An empty opponent list falls back to every GridMove instance.
		if (m_Opponents.Count > 0) {
			moves = m_Opponents.SelectMany (opponent => opponent.moves).ToList();
		} else {
			moves = GridMove.instances;
		}
		
		bool success = moves
			// Only blues
			.Where (move => 
			{
				return move.m_Type == GridMove.Type.Tackle;
			})
			// Are any of them close to the shooting position?
			.Any (move =>
			{
				// With a grid size of 2, a tackle cell under 1.5 units from the shooter counts.
				return Vector3.Distance (shootPosition, move.transform.position) < 0.75f * Grid.instance.m_GridSize;
			});
		if (success) { AddProgress ("ShootFromBlue"); }
	}
}
