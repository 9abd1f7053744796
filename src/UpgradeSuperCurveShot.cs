/*
 * Sets upgrade level 3 and the Shoot command type for the CommandSuperCurveShot advanced-move
 * upgrade.
 */
using UnityEngine;

public class UpgradeSuperCurveShot : UpgradeAdvancedMove<CommandSuperCurveShot> {
	public UpgradeSuperCurveShot()
	{
		m_UpgradeLevel = 3;
		m_CommandType = Command.BaseType.Shoot;
	}
}
