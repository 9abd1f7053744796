/*
 * Pass upgrade that gives 0.2 as the additional-distance percentage to UpgradeAdditionalDistance.
 */
using UnityEngine;

public class UpgradeProKit : UpgradeAdditionalDistance<CommandPass> 
{
	public UpgradeProKit()
	{
	}
	
	override protected float additionalPercentage 
	{ 
		get 
		{ 
			return 0.2f; 
		} 
	}
}
