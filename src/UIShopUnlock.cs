/*
 * Shop item that unlocks a set of levels picked once at Start: all levels, the levels whose area
 * contains m_Area, or only the first of those. It counts as bought once none of the picked levels
 * is locked. Buying unlocks the locked ones, charges m_Price in coins and asks ancestors to
 * refresh. isBought and OnPurchase need Start to have filled m_Levels first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class UIShopUnlock : UIShopItem
{
	public string m_Area;
	public bool m_FirstOnly;
	public bool m_EveryThing;
	private IList<FBGameManager.Level> m_Levels;

	override protected void Start()
	{
		base.Start ();
		
		m_Levels = SelectRelevantLevels(FBGameManager.instance.levels);
	}
	
	public override bool OnPurchase ()
	{
		foreach(var level in m_Levels)
		{
			if(level.locked)
				level.progress = FBGameManager.LevelProgress.Unlocked;
		}
		FBGameManager.instance.ReduceCredit(m_Price, FBGameManager.CreditType.Coins);
		
		SendMessageUpwards("Refresh", SendMessageOptions.DontRequireReceiver);

		return false;
	}
	
	public override bool isBought
	{
		get
		{
			// An empty level list also reports as bought.
			return !m_Levels.Where(lvl=>lvl.locked).Any ();
		}
	}

	public override bool canAfford 
	{
		get
		{
			return FBGameManager.instance.credit >= m_Price;
		}
	}
	
	IList<FBGameManager.Level> SelectRelevantLevels(IList<FBGameManager.Level> allLevels)
	{
		//if m_EveryThing is true, we select all levels
		if(m_EveryThing)
			return allLevels;
		
		IEnumerable<FBGameManager.Level> levels = allLevels.Where(lvl=>lvl.area.Contains(m_Area));
		
		if(m_FirstOnly)
		{
			// Take(1) keeps the first match in list order, or nothing if no area matches.
			return levels.Take(1).ToList ();
		}
		else
		{
			return levels.ToList ();
		}
	}
}
