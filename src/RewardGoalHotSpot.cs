using UnityEngine;

public class RewardGoalHotSpot : FBReward {
	
	public override void Awake () {
		base.Awake ();
		// Binding through base takes the FBReward method non-virtually, so the override below is
		// not what this event calls.
		FBGameManager.instance.events.onBallTriggerEnter += base.OnBallTriggerEnter;
		m_StepsToComplete = 1;
	}
	
	
	public override void OnBallTriggerEnter( GameEvents.Args args ) { 
		Collider other = args.collider;
		if( other.gameObject.name == "GoalHotSpot" ) {
			AddProgress ();
		}
	}
}
