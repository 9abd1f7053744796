/*
 * Upgrade for commands of one base type at a given level, tracked in the Recorder's per-type
 * command upgrade level. At level start it raises that level to its own if its own is higher. It
 * applies to a command only when the recorded level equals its own. On expiry it recomputes the
 * level from the other upgrades.
 */
using UnityEngine;

public class UpgradeAdvancedMove<T> : UpgradeCommand<T> where T : Command
{
	protected int m_UpgradeLevel = 1;
	protected Command.BaseType m_CommandType = Command.BaseType.Run;

	public UpgradeAdvancedMove()
	{

	}

	public override void OnLevelStart()
	{
		base.OnLevelStart();

		if ( m_UpgradeLevel > Recorder.instance.commandUpgradeLevel[m_CommandType] )
			Recorder.instance.commandUpgradeLevel[m_CommandType] = m_UpgradeLevel;
	}

	protected override bool OnStart( T command )
	{
		return Recorder.instance.commandUpgradeLevel[m_CommandType] == m_UpgradeLevel;
	}

	public override void OnExpired()
	{
		if ( m_UpgradeLevel == Recorder.instance.commandUpgradeLevel[m_CommandType] )
		{
			// Starts at 0, and base upgrades report -1, so with no other matching upgrade the
			// level falls to 0.
			int newLevel = 0;
			foreach( var upgrade in FBGameManager.instance.upgrades )
			{
				if ( upgrade == this )
					continue;

				int upgradeLevel = upgrade.GetUpgradeLevel( m_CommandType );
				if ( upgradeLevel > newLevel )
					newLevel = upgradeLevel;
			}
			Recorder.instance.commandUpgradeLevel[m_CommandType] = newLevel;
		}

		base.OnExpired();
	}

	public override int GetUpgradeLevel(Command.BaseType commandType)
	{
		// An upgrade with no uses left no longer counts toward the level.
		if ( m_NumUses != 0 && m_CommandType == commandType )
			return m_UpgradeLevel;

		return base.GetUpgradeLevel(commandType);
	}
}
