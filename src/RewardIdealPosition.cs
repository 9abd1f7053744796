/*
 * Completes when a shot is recorded while the ball is inside the IdealSpot trigger and a goal is
 * scored. Trigger enter and exit keep the in-spot flag, which is checked at the end of each
 * recorded command.
 */
using UnityEngine;

public class RewardIdealPosition : FBReward {
	bool m_IsBallInSpot;
	
	public override void Awake ()
	{
		base.Awake ();
		FBGameManager.instance.events.onEndRecordCommand += OnShoot;
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		FBGameManager.instance.events.onBallTriggerExit += OnBallTriggerExit;
		// The fixed ShootingFromSpot name and the base Scored name fill the name set to two, in
		// either order. Repeat shots count once.
		m_StepsToComplete = 2;
	}
	
	public override void OnBallTriggerEnter( GameEvents.Args args )
	{
		base.OnBallTriggerEnter( args );
		Collider other = args.collider;
		if( other.gameObject.name == "IdealSpot" ) {
			m_IsBallInSpot = true;
		}
	}
	
	public void OnBallTriggerExit( GameEvents.Args args )
	{
		Collider other = args.collider;
		if( other.gameObject.name == "IdealSpot" ) {
			m_IsBallInSpot = false;
		}
	}
	
	public void OnShoot( GameEvents.Args args ) {
		if (m_IsBallInSpot && args.command is CommandShoot) {
			AddProgress ("ShootingFromSpot");
		}
	}
}
