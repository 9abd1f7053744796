/*
 * Shows a newly activated costume on entry and stays until no new active upgrade remains, then
 * moves to Reward.
 */
using UnityEngine;

public class StateCostumeCamera : StateGameFlow {
    public StateCostumeCamera() {
		m_ID = (int)GameFlow.State.CostumeCamera;
	}
	
	public override void Begin()
	{
		base.Begin();

		if (UpgradePlayerTexture.hasNewActiveUpgrade)
		{
		    UpgradePlayerTexture.ShowNewCostume();
		}
	}
	
	public override int Update()
	{
		return (UpgradePlayerTexture.hasNewActiveUpgrade) ? -1 : (int)GameFlow.State.Reward;
	}
}
