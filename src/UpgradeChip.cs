/*
 * Level 2 pass upgrade for chip commands, which stops level 1 pass upgrades from applying.
 */
using UnityEngine;


public class UpgradeChip : UpgradeAdvancedMove<CommandChip>
{
	public UpgradeChip() : base()
	{
		m_UpgradeLevel = 2;
		m_CommandType = Command.BaseType.Pass;
	}
}
