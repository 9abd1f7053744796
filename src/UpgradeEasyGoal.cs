/*
 * Shoot upgrade that doubles the first goalkeeper's direction-change interval at level start.
 */
using UnityEngine;

public class UpgradeEasyGoal : UpgradeCommand<CommandShoot>
{
	public override void OnLevelStart()
	{
		base.OnLevelStart();
		
		Goalkeeper goalie = Character.instances.Find( character => character is Goalkeeper ) as Goalkeeper;
		if ( goalie != null )
		{
			goalie.m_ChangeDirectionEvery *= 2.0f;
		}
	}
}
