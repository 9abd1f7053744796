/*
 * Store offer whose product ID comes from the Inventory item chosen for it, and buying asks the
 * parent to handle OnBuyClicked. A matching purchase success moves on by showing m_NextUI and
 * hiding m_DisableOnClose. So does showing an offer that is skipped or already purchased.
 */
using UnityEngine;

public class UISpecialOffer : UIStoreItem
{
	public Inventory.StoreItem m_ProductID;
	public UILabel m_UIPriceNew;
	public GameObject m_NextUI;
	public GameObject m_DisableOnClose;
	public bool m_SkipOffer;

	public override string productID
	{
		get{
			return Inventory.instance.ItemToString(m_ProductID);
		}
	}

	void Purchase()
	{
		transform.parent.SendMessage("OnBuyClicked", productID);
	}

	void OnPurchaseSuccess(string purchasedID)
	{
		// Purchase messages for other products are ignored.
		if(productID == purchasedID)
		{
			ShowNextUI();
		}
	}

	public override void UpdateDisplay()
	{
		m_UIPriceNew.text = Inventory.instance.GetFormattedPrice(productID);
	}

	void ShowNextUI()
	{
		if(m_NextUI != null)
		{
			UIWidgetCollection widgets = m_NextUI.GetComponent<UIWidgetCollection>();
			if(widgets != null)
			{
				widgets.ShowUI();
			}

			//make sure we always show the ui even if it was not known by ScreenHandler
			if(!m_NextUI.active)
			{
				// Activates the next screen and all its children if the collection call left it
				// inactive.
				m_NextUI.SetActiveRecursively(true);

			}
		}

		if(m_DisableOnClose != null)
		{
			m_DisableOnClose.SetActiveRecursively(false);
		}
	}
	
	void OnShow()
	{
		// Otherwise the offer stays on screen.
		if(m_SkipOffer || Inventory.instance.IsPurchased(productID))
		{
			ShowNextUI();
			return;
		}
	}
}
