using UnityEngine;

public class UIShopItemFacebook : UIUpgradeTexture
{
	public GameObject m_FacebookButton;
	
	bool m_IsSelected = false;
	/// <summary>
	/// Bought state at the previous selection, or at Start before the first one. A change to bought
	/// between selections triggers the one-time equip below.
	/// </summary>
	bool m_WasBought;
	
	protected override void Start()
	{
		base.Start();
		m_WasBought = isBought;
		
		Debug.Log("UIShopItemFacebook.Start(): hiding facebook button");
		HideButtons();
		
	}
	
	public override void OnSelect()
	{
		m_IsSelected = true;
		
		if(!isBought)
		{
			base.OnSelect();
			
			if(m_FacebookButton)
			{
				m_BuyButton.gameObject.SetUI(false);
				m_FacebookButton.SetUI(true);
				m_PriceObject.SetUI(false);
			}
		}
		else if(!m_WasBought)
		{
			// This is the first selection since the item became bought, so show the purchase,
			// equip the costume and save prefs once.
			ShowPurchase();
			UpgradePlayerTexture.EquipCostume(m_Type);
			PlayerPrefs.Save();
			base.OnSelect();
		}
		else
		{
			base.OnSelect();
		}
		
		m_WasBought = isBought;
	}
	
	public override void OnDeselect()
	{
		base.OnDeselect();
		
		m_IsSelected = false;
		HideButtons();
	}
	
	public override void OnShow()
	{
		base.OnShow();
		
		// The Facebook button stays visible only while the item is selected and not yet bought.
		if(isBought || !m_IsSelected)
		{
			Debug.Log("UIShopItemFacebook.OnShow(): hiding facebook button");
			HideButtons();
		}
	}
	
	void HideButtons()
	{
		if(m_FacebookButton)
		{
			m_FacebookButton.SetUI(false);
		}
	}
}
