/*
 * Sets upgrade level 3 and the Pass command type for the CommandSuperChip advanced-move upgrade.
 */
using UnityEngine;

public class UpgradeSuperChip : UpgradeAdvancedMove<CommandSuperChip> {
	public UpgradeSuperChip()
	{
		m_UpgradeLevel = 3;
		m_CommandType = Command.BaseType.Pass;
	}
}
