/*
 * Unlocks the upgrade selected on the level-prepare screen for three times its base price, paid in
 * the upgrade's credit type. A click that can afford it unlocks the upgrade, charges the credit,
 * runs its purchase, select and show steps, hides the unlock screens and raises onUnlock.
 * Otherwise it opens the shop. OnShow fills the labels and icons.
 */
using System;
using UnityEngine;


public class UIButtonUnlockUpgrade : UIButton 
{
	public static event Action<UpgradeFactory.UpgradeType> onUnlock = (a) => {};
	
	
	public UILevelPrepare 		m_LevelPrepare;
	public UIWidgetCollection 	m_Shop;
	public UIWidgetCollection[] m_UnlockScreens;
	
	public UILabel     			m_Discription;
	public UILabel     			m_Price;
	public UISprite    			m_UpgradeIcon;
	public UISprite				m_CreditTypeIcon;
	
	private UIWidgetCollection levelPrepare
	{
		get { return m_LevelPrepare.gameObject.GetSafeComponent<UIWidgetCollection>(); }
	}
	
	private bool canAfford
	{
		get	
		{ 
			if (upgrade)
			{
				return FBGameManager.instance.GetCredit(upgrade.m_CreditType) >= unlockPrice;
			}
			return false;
		}
	}
	
	private UIUpgrade upgrade 
	{
		get { return m_LevelPrepare.selectedUpgrade; }
	}
	
	private int unlockPrice
	{
		get { return upgrade.price * 3; }
	}
	
	protected override void OnClick()
	{
		base.OnClick();
		if (canAfford)
		{
			FBGameManager.instance.UnlockUpgrade(upgrade.m_Type);
			// Charges unlockPrice minus the base price. For example, a base price of 50 gives an
			// unlockPrice of 150 and a charge of 100.
			FBGameManager.instance.ReduceCredit(unlockPrice - upgrade.price, upgrade.m_CreditType);
			upgrade.OnPurchase();
			upgrade.OnSelect();
			upgrade.OnShow();
			foreach (UIWidgetCollection col in m_UnlockScreens)
			{
				col.HideUI();
			}
			onUnlock(upgrade.m_Type);
		}
		else
		{
			m_Shop.ShowUI();
		}
	}
	
	private void OnShow()
	{
		if (upgrade)
		{
			if (m_Discription)
			{
				m_Discription.text = Localization.TryGet(upgrade.m_Title);
			}
			if (m_Price)
			{
				m_Price.text = unlockPrice.ToString();
			}
			if (m_UpgradeIcon)
			{
				m_UpgradeIcon.spriteName = UpgradeFactory.GetIcon(upgrade.m_Type);
				m_UpgradeIcon.MakePixelPerfect();
			}
			if (m_CreditTypeIcon)
			{
				m_CreditTypeIcon.spriteName = upgrade.GetCreditTypeSprite();
			}
		}
		else 
		{
			if (m_Discription)
			{
				m_Discription.text = string.Empty;
			}
			if (m_Price)
			{
				m_Price.text = "0";
			}
			if (m_UpgradeIcon)
			{
				m_UpgradeIcon.spriteName = string.Empty;
			}
		}
	}
}
