/*
 * Completes in one step when the ball enters an object named GoalHotSpot. The override skips the
 * base goal check.
 */
using UnityEngine;

public class RewardGoalHotSpot : FBReward {
	
	public override void Awake () {
		base.Awake ();
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		m_StepsToComplete = 1;
	}
	
	
	public override void OnBallTriggerEnter( GameEvents.Args args ) { 
		Collider other = args.collider;
		if( other.gameObject.name == "GoalHotSpot" ) {
			AddProgress ();
		}
	}
}
