/*
 * Shows the sprite matching a level's goal tier, but only while its widget collection is active.
 * The level comes from a LoadLevelAsync on the parent, matched by scene name, and otherwise falls
 * back to the current level. Subclasses change the chosen index through SpriteIndex.
 */
using UnityEngine;
using System.Linq;

public class UIScoreIcon : UIComponent
{
	public UISprite[] m_Sprites;
	
	protected FBGameManager.Level m_Level;
	
	bool m_IsCollectionActive;
	
	void Start()
	{
		FindLevel();
		RefreshUI();
	}
	
	/// <summary>
	/// OnEnable can run before Start. RefreshUI then looks up the level itself.
	/// </summary>
	void OnEnable()
	{
		RefreshUI();
	}
	
	void RefreshUI()
	{
		if (m_Level == null)
		{
			FindLevel();
		}
		if (m_Level == null)
		{
			Debug.LogWarning(gameObject.name + " does not have a loal level script.");
			return;
		}
		
		int spriteIndex = this.SpriteIndex();
		for (int i=0; i<m_Sprites.Length; i++) {
			// Until SetUIRender reports the collection active, every sprite stays disabled.
			m_Sprites[i].enabled = i == spriteIndex && m_IsCollectionActive;
		}
	}
	
	public override void SetUIRender(bool active, UIWidgetCollection collection)
	{
		m_IsCollectionActive = active;
		RefreshUI();
	}
	
	protected virtual int SpriteIndex()
	{
		if (m_Level == null) return 0;
		return m_Level.goalCreditTier;
	}
	
	void FindLevel() {
		LoadLevelAsync levelClick = transform.parent.GetComponent<LoadLevelAsync>();
		if (levelClick) {
			// FirstOrDefault leaves m_Level null when no level has that scene name, and RefreshUI
			// then logs a warning and returns.
			m_Level = FBGameManager.instance.levels
				.Where(lvl => lvl.sceneName == levelClick.levelName)
				.FirstOrDefault();
		}
		else {
			m_Level = FBGameManager.instance.currentLevel;
			Debug.Log("Current level used in UIScoreIcon.");
		}
	}
}
