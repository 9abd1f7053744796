/*
 * Sets upgrade level 3 and the Run command type for the CommandSuperFlickRun advanced-move
 * upgrade.
 */
using UnityEngine;

public class UpgradeSuperFlickRun : UpgradeAdvancedMove<CommandSuperFlickRun> {
	public UpgradeSuperFlickRun()
	{
		m_UpgradeLevel = 3;
		m_CommandType = Command.BaseType.Run;
	}
}
