/*
 * Completes on a goal scored while the active player costume equals m_Costume. The base handler
 * adds one counter step and the costume check adds the second.
 */
using UnityEngine;

public class RewardScoreWithCostume : FBReward {

	public UpgradeFactory.UpgradeType m_Costume;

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
		if (m_Costume == UpgradePlayerTexture.activeType) {
			AddProgress();
		}
	}
}
