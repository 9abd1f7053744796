/*
 * Shows gold and bonus progress for one area on labels and max sprites. Start, OnEnable and
 * SetUIRender each call RefreshUI, which hides every child widget while the area is locked or the
 * widget collection is inactive, and otherwise writes count/total from the game manager's level
 * list. The area property gives the raw area used to match levels, and areaName gives a display
 * name for subclasses.
 */
using UnityEngine;
using System.Linq;

public class UIAreaStats : UIComponent 
{
	#region public properties
	public string m_Area;
	public UILabel m_UIGoldCount;
	public UILabel m_UIBonusCount;
	
	public UISprite m_UIGoldMax;
	public UISprite m_UIBonusMax;
	#endregion
	#region private properties
	private bool m_WidgetCollectionActive;
	#endregion
	#region public properties
	protected string area
	{
		get
		{
			if (string.IsNullOrEmpty(m_Area))
			{
				FBGameManager.Level currentLevel = FBGameManager.instance.currentLevel;
				if (currentLevel != null)
				{
					return currentLevel.area;
				}
			}
			return m_Area;
		}
	}
	
	/// <summary>
	/// Unlike area, this resolves the current level's area to its localized display name, so it
	/// suits label text but not matching levels.
	/// </summary>
	protected string areaName
	{
		get
		{
			if (string.IsNullOrEmpty(m_Area))
			{
				FBGameManager.Level currentLevel = FBGameManager.instance.currentLevel;
				if (currentLevel != null)
				{
					return Localization.TryGet(currentLevel.areaDisplayName);
				}
			}
			return m_Area;
		}
	}
	#endregion

	void Start()
	{
		RefreshUI();
	}

	void OnEnable()
	{
		RefreshUI();
	}

	protected virtual void RefreshUI()
	{
		string thisArea = area;
		
		bool hide = FBGameManager.instance.IsAreaLocked(area);
		// m_WidgetCollectionActive starts false and is set only by SetUIRender, so nothing shows
		// until the collection reports itself active.
		bool show = !hide && m_WidgetCollectionActive;
		
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			widget.enabled = show;
		}
		
		if (!show)
		{
			return;
		}
				
		var areaLevels =
		(
			from FBGameManager.Level lvl in FBGameManager.instance.levels
			where lvl.area == thisArea
			select lvl
		);
		
		int levelCount = areaLevels.Count();
		if (levelCount > 0)
		{
			if (m_UIGoldCount != null)
			{
				int goldCount =  
				(
					from FBGameManager.Level lvl in areaLevels
					where lvl.goalCreditTier >= 3
					select lvl
				).Count();
				m_UIGoldCount.text = goldCount.ToString() + "/" + levelCount.ToString();
				if (m_UIGoldMax != null) {m_UIGoldMax.enabled = m_WidgetCollectionActive && goldCount >= levelCount;}
			}
			if (m_UIBonusCount != null)
			{
				// The bonus max is 2 lower for the Park area: with 10 Park levels the label reads,
				// for example, 4/8.
				int areaAdjust = thisArea == "Park" ? 2 : 0;
				int bonusCount =  
				(
					from FBGameManager.Level lvl in areaLevels
					where lvl.rewardCredit > 0
					select lvl
				).Count();
				int bonusMax = levelCount - areaAdjust;
				m_UIBonusCount.text = bonusCount.ToString() + "/" + bonusMax.ToString();
				if (m_UIBonusMax != null) {m_UIBonusMax.enabled = m_WidgetCollectionActive && bonusCount >= bonusMax;}
			}
		}
	}
	
	public override void SetUIRender(bool active, UIWidgetCollection collection)
	{
		m_WidgetCollectionActive = active;
		RefreshUI();
	}
}
