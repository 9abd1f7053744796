/*
 * Level 1 run upgrade that applies to dribble commands.
 */
using UnityEngine;

public class UpgradeDribble : UpgradeAdvancedMove<CommandDribble>
{
	public UpgradeDribble() : base()
	{
		m_UpgradeLevel = 1;
		m_CommandType = Command.BaseType.Run;
	}
}
