/*
 * Shoot upgrade that, at level start, sets the first goalkeeper's direction-change interval to -1.
 */
using UnityEngine;

public class UpgradeDefeatGoalie : UpgradeCommand<CommandShoot>
{
	public override void OnLevelStart()
	{
		base.OnLevelStart();

		Goalkeeper goalie = Character.instances.Find( character => character is Goalkeeper ) as Goalkeeper;
		if ( goalie != null )
		{
			goalie.m_ChangeDirectionEvery = -1.0f;
		}
	}
}
