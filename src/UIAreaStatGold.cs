/*
 * Sets the count to the current area's gold levels (goalCreditTier 3 or higher) and the max to all
 * its levels; with no levels loaded, the previous values stay.
 */
using UnityEngine;
using System.Linq;

public class UIAreaStatGold : UIAreaStat 
{
	protected override void RefreshData()
	{
		var areaLevels = 
		(
			from FBGameManager.Level lvl in FBGameManager.instance.levels
			where lvl.area == areaName
			select lvl
		);
		
		int levelCount = areaLevels.Count();
		if (levelCount > 0)
		{
			m_Count = 
			(
				from FBGameManager.Level lvl in areaLevels
				where lvl.goalCreditTier >= 3
				select lvl
			).Count();
			m_Max = levelCount;
		}
		else
		{
			base.RefreshData ();
		}
	}
}
