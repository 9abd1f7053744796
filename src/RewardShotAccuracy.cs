/*
 * Completes in one step on a power shot. When m_PowerShot is off, it completes on a shot whose
 * accuracy is strictly above the threshold.
 */
using UnityEngine;

public class RewardShotAccuracy : FBReward {
	public bool m_PowerShot;
	public float m_AccuracyThreshold = 0.5f;

	public override void Awake ()
	{
		base.Awake ();
		FBGameManager.instance.events.onShoot += OnShoot;
		m_StepsToComplete = 1;
	}
	
	public void OnShoot( GameEvents.Args args ) {
		if (m_PowerShot) {
			// Reads the static last shoot command, not the event arguments.
			if (CommandShoot.lastShootCommand.powerShot == true) {
				AddProgress (); 
			}
		} else {
			float accuracy = CommandShoot.lastShootCommand.shotAccuracy;
			if (accuracy > m_AccuracyThreshold) {
				AddProgress (); 
			}
		}
	}
}
