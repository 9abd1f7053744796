/*
 * Completes on a goal when the PlayerPrefs entry named after m_Character holds 1. The base handler
 * adds one counter step and this check adds the second.
 */
using UnityEngine;

public class RewardUnlockARCharacter : FBReward {

	public ARCharacter m_Character;

	public override void Awake () {
		base.Awake ();
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		m_StepsToComplete = 2;
	}

	void OnDestroy ()
	{
		FBGameManager.instance.events.onBallTriggerEnter -= OnBallTriggerEnter;
	}
	
	public override void OnBallTriggerEnter( GameEvents.Args args )
	{
		base.OnBallTriggerEnter( args );
		if (PlayerPrefs.GetInt (m_Character.ToString()) == 1) {
			AddProgress ();
		}
	}
}
