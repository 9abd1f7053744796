using UnityEngine;
using System.Linq;

public class UIAreaStatBonus : UIAreaStat 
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
		
		// Don't refresh based on all the levels being loaded... data exists in the account.
		if (levelCount > 0)
		{
			// Park's bonus total leaves out two levels: 12 Park levels give a maximum of 10. If no
			// levels are loaded, the previous values stay.
			int areaAdjust = areaName == "Park" ? 2 : 0;
			
			m_Count = 
			(
				from FBGameManager.Level lvl in areaLevels
				where lvl.rewardCredit > 0
				select lvl
			).Count();
			m_Max = levelCount - areaAdjust;
		}
	}
}
