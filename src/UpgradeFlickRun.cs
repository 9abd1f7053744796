/*
 * Sets upgrade level 2 and the Run command type for the CommandFlickRun advanced-move upgrade.
 */
using UnityEngine;

public class UpgradeFlickRun : UpgradeAdvancedMove<CommandFlickRun>
{
	public UpgradeFlickRun()
	{
		m_UpgradeLevel = 2;
		m_CommandType = Command.BaseType.Run;
	}
}
