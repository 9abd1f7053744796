/*
 * Level 1 pass upgrade that applies to bend pass commands.
 */
using UnityEngine;

public class UpgradeBendPass : UpgradeAdvancedMove<CommandBendPass>
{
	public UpgradeBendPass() : base()
	{
		m_UpgradeLevel = 1;
		m_CommandType = Command.BaseType.Pass;
	}
}
