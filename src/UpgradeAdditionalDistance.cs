/*
 * When a matching command starts recording, gives it extra distance equal to a fraction of its
 * maximum. It then follows the command's callback to mark itself in use only while that extra
 * distance is used.
 */
using UnityEngine;

public class UpgradeAdditionalDistance<T> : UpgradeCommand<T> where T : CommandTarget
{
	protected virtual float additionalPercentage { get { return 0.2f; } }

	protected override bool OnStart( T command )
	{
		command.onCheckAdditionalDistance += OnCheckAdditionalDistance;

		// With m_MaxDistance 10 and the default 0.2, additionalDistance is 2.
		command.additionalDistance = command.m_MaxDistance * additionalPercentage;

		// False stops the base from marking the upgrade in use at start.
		return false;
	}

	protected void OnCheckAdditionalDistance( bool usingAdditional )
	{
		if ( usingAdditional )
		{
			SetInUse( true );
		}
		else
		{
			SetInUse( false );
		}
	}
}
