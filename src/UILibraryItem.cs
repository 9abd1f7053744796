/*
 * A library shop item whose ownership is kept in PlayerPrefs under m_ItemID. An item counts as
 * bought when that key holds 1, so a key that was never set (read as 0) means not bought.
 */
using UnityEngine;

public class UILibraryItem : UIShopItem
{
	public string m_ItemID = null;
	public UISprite m_Icon = null;
	public UISprite m_LockIcon = null;
	public UISprite m_Purchased = null;
	
	
	public override bool isBought {
		get {
			return PlayerPrefs.GetInt(m_ItemID) == 1;
		}
	}
	
	public override bool canAfford
	{
		get {
			// Both conditions are needed: a locked item is never affordable, however much credit
			// there is.
			return FBGameManager.instance.GetCredit(m_CreditType) >= m_Price && unlocked;
		}
	}
	
	protected override void Start() {
		base.Start();
		RefreshUI();
	}
	
	/// <summary>
	/// Credit is deducted only on the first purchase, so buying an owned item again costs nothing.
	/// Returning false tells the caller not to select the item.
	/// </summary>
	public override bool OnPurchase()
	{
		if (!isBought) {
			FBGameManager.instance.ReduceCredit(m_Price, m_CreditType);
			m_Purchased.gameObject.SetActiveRecursively(true);
			m_Purchased.enabled = true;
			PlayerPrefs.SetInt(m_ItemID, 1);
		}
		PlayerPrefs.Save();
		return false; // don't select
	}
	
	public static bool IsBought(string itemID) {
		return PlayerPrefs.GetInt(itemID) == 1;
	}
	
	/// <summary>
	/// Runs only from Start, so later changes to the locked or bought state do not repaint the icon
	/// here. A locked item's icon is tinted black.
	/// </summary>
	private void RefreshUI()
	{
		if (m_Icon != null) {
			m_Icon.color = unlocked ? Color.white : Color.black;
		}
		if (m_LockIcon != null) {
			m_LockIcon.gameObject.SetActiveRecursively(!unlocked);
		}
		if (m_Purchased != null) {
			m_Purchased.gameObject.SetActiveRecursively(isBought);
		}
	}
}
