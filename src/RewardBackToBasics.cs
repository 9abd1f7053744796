/*
 * Awards the reward for scoring a goal while the normal costume is active and no upgraded command
 * or level-completing upgrade has been used. The end of each recorded command and each use of an
 * upgrade can set a flag, and nothing here clears it once it is set. Ball triggers then count the
 * goal.
 */
using UnityEngine;

public class RewardBackToBasics : FBReward {
	bool m_AdvancedMoveUsed;
	
	public override void Awake () {
		base.Awake ();
		FBGameManager.instance.events.onEndRecordCommand += new GameEvents.Handler (OnEndRecordCommand);
		FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		Upgrade.onUsed += OnUpgradeUsed;
		// On a goal, the base handler raises the counter to 1. The clean-play check in the
		// override adds the second step, which completes the reward.
		m_StepsToComplete = 2;
		m_AdvancedMoveUsed = false;
	}
	
	void OnDestroy () {
		FBGameManager.instance.events.onEndRecordCommand -= OnEndRecordCommand;
		FBGameManager.instance.events.onBallTriggerEnter -= OnBallTriggerEnter;
		Upgrade.onUsed -= OnUpgradeUsed;
	}
	
	void OnEndRecordCommand (GameEvents.Args args)
	{
		Command c = args.command;
		if (Recorder.instance.IsUpgradedCommand (c)) {
			m_AdvancedMoveUsed = true;
		}
	}
	
	void OnUpgradeUsed (Upgrade upgrade)
	{
		if (upgrade.upgradeType == UpgradeFactory.UpgradeType.CompleteLevel) {
			m_AdvancedMoveUsed = true;
		}
	}
	
	public override void OnBallTriggerEnter( GameEvents.Args args )
	{
		base.OnBallTriggerEnter( args );
		if (!m_AdvancedMoveUsed && UpgradePlayerTexture.activeType == UpgradeFactory.UpgradeType.CostumeNormal) {
			AddProgress();
		}
	}
}
