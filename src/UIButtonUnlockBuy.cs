/*
 * Buys an area's levels with fame. Start keeps the levels whose area contains m_Area, or only the
 * first of them with m_FirstOnly. A click unlocks locked levels, raises onUnlock, charges m_Price
 * and moves on, or opens the shop when fame is short.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIButtonUnlockBuy : UIButton 
{
	public static event Action<string, bool> onUnlock = (a, b) => {};
	
	public string m_Area;
	public bool m_FirstOnly;
	
	public int m_Price;
	public UILabel m_PriceLabel;
	
	public UIWidgetCollection m_SelectCollection;
	public UIWidgetCollection m_Shop;
	
	public UISprite m_CurrencySprite;

	private IList<FBGameManager.Level> m_Levels;

	private void Start()
	{
		m_Levels = SelectRelevantLevels(FBGameManager.instance.levels);
	}
	
	private void OnShow()
	{
		if (m_PriceLabel)
		{
			m_PriceLabel.text = m_Price + " ";
		}
	}
	
	protected override void OnClick()
	{
		base.OnClick();
		if (!IsBought() && CanAfford())
		{
			// Read before the loop changes level progress, so it reflects the state before this
			// purchase.
			bool unlockedNewArea = FBGameManager.instance.IsAreaLocked(m_Area);
			foreach(FBGameManager.Level level in m_Levels)
			{
				if (level.locked)
				{
					level.progress = FBGameManager.LevelProgress.Unlocked;
				}
			}

			onUnlock(m_Area, m_FirstOnly);
			FBGameManager.instance.ReduceCredit(m_Price, FBGameManager.CreditType.Fame);
			if (unlockedNewArea)
			{
				UIAreaUnlockAnim.unlockArea = m_Area;
				UIMenuPage.Get("Area Select").ShowUI();
			}
			else 
			{
				m_SelectCollection.ShowUI();
			}
		}
		else if (!CanAfford())
		{
			if (m_Shop)
			{
				m_Shop.ShowUI();
			}
			else 
			{
				Debug.LogWarning("The not enough currency panel is not set.");
			}
			
			m_PriceLabel.enabled = false;
			m_CurrencySprite.enabled = false;
		}
	}
	
	public bool IsBought()
	{
		// Also true when no level matched m_Area.
		return !m_Levels.Where(lvl => lvl.locked).Any();
	}
	
	private bool CanAfford()
	{
		return FBGameManager.instance.fame >= m_Price;
	}

	private IList<FBGameManager.Level> SelectRelevantLevels(IList<FBGameManager.Level> allLevels)
	{
		IEnumerable<FBGameManager.Level> relevant = allLevels.Where(lvl => lvl.area.Contains(m_Area));
		if (m_FirstOnly)
		{
			return relevant.Take(1).ToList();
		}
		return relevant.ToList();
	}
}
