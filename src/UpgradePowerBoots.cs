/*
 * When a shoot command starts, doubles both accuracy distances; for example, 5 and 10 become 10
 * and 20.
 */
using UnityEngine;

public class UpgradePowerBoots : UpgradeCommand<CommandShoot> 
{
	public UpgradePowerBoots ()
	{
	
	}
	
	protected override bool OnStart(CommandShoot command)
	{
		command.accuracyMinDist *= 2;
		command.accuracyMaxDist *= 2;
		return true;
	}
}
