/*
 * Level 2 shoot upgrade that applies to curve shot commands.
 */
using UnityEngine;

public class UpgradeCurveShot : UpgradeAdvancedMove<CommandCurveShot>
{
	public UpgradeCurveShot() : base()
	{
		m_UpgradeLevel = 2;
		m_CommandType = Command.BaseType.Shoot;
	}
}
