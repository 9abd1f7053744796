/*
 * Store entry for one Inventory item. While selected, it shows the formatted price, either a
 * purchased mark or a buy button, and a discount against the smallest pack of the same credit
 * type. Clicking hides the previous selection's description. A successful game purchase loads the
 * next level after half a second.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class UICreditShopItem : UIStoreItem 
{
	public Inventory.StoreItem 	m_ProductID;
	
	public UILabel 				m_Price;
	public UILabel 				m_Description;
	public UILabel				m_Title;
	
	public GameObject			m_DescriptionUI;
	public UISprite				m_Purchased;
	public GameObject			m_BuyButton;
	
	public UILabel 				m_DiscountUI;
	public float				m_IdealDiscount;
	
	public override string productID
	{
		get { return Inventory.instance.ItemToString(m_ProductID); }
	}

	protected override bool deselectOnSecondClick
	{
		get { return false; }
	}

	public override void UpdateDisplay ()
	{		
		if (currentSelection == this)
		{
			m_BuyButton.animation.Stop();
			
			Inventory inventory = Inventory.instance;
			bool purchased = inventory.IsPurchased(productID);
			if (m_Purchased != null)
			{
				m_Purchased.enabled = purchased;
				m_Price.enabled = !purchased;
				m_BuyButton.SetActiveRecursively(!purchased);
				// Only the unpurchased game item animates its buy button, and only when CanBuy
				// allows it. The animation was stopped above, so it never carries over from an
				// earlier display.
				if (!purchased && m_ProductID == Inventory.StoreItem.GamePurchase && CanBuy())
				{
					m_BuyButton.animation.Play();
				}
			}
			else
			{
				// Without a purchased sprite, the item always shows as buyable.
				m_BuyButton.SetActiveRecursively(true);
				m_Price.enabled = true;
			}
			m_Price.text = inventory.GetFormattedPrice(productID);
			
			if (m_DiscountUI != null)
			{
				m_DiscountUI.text = CalculateDiscount();
			}
			
			m_DescriptionUI.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Compares the price with the credits' cost at the smallest pack's rate. For example, 0.01 per
	/// coin and 500 coins give 5.00, so a price of 4.00 shows 20%.
	/// </summary>
	protected string CalculateDiscount()
	{
		FBGameManager.CreditType creditType;
		int numCredits = Inventory.instance.GetCreditAmount(m_ProductID, out creditType);
		float idealPrice = CalculatePricePerUnit(creditType);
		// When the smallest pack's price can't be read, the rate is -1 and the label shows "---".
		if (idealPrice <= 0)
		{
			return "---";
		}
		
		float idealCost = idealPrice * numCredits;
		float cost = GetPriceValue(productID);
		float discount = (idealCost - cost)/idealCost;
		
		//hack to correct for rounding errors.
		if (Mathf.Abs(m_IdealDiscount - discount) < 0.01f)
		{
			// Within one percentage point, the configured m_IdealDiscount replaces the computed
			// value, so a computed 0.196 shows as 20%.
			discount = m_IdealDiscount;
		}
		
		return (discount * 100).ToString("F0") + "%";
	}
	
	public static float CalculatePricePerUnit(FBGameManager.CreditType creditType)
	{
		// The smallest pack is the Fame_1 item for fame and the coin credit item for any other
		// type.
		Inventory.StoreItem smallestItem = creditType == FBGameManager.CreditType.Fame? 
																Inventory.StoreItem.SoccerMoves_Fame_1 : Inventory.StoreItem.Credit_Coins;
		
		string smallestIDString = Inventory.instance.ItemToString(smallestItem);
		float smallestPrice =  GetPriceValue(smallestIDString);
		if (smallestPrice <= 0)
		{
			return -1;
		}
		
		int numCreditsSmallest = Inventory.instance.GetCreditAmount(smallestItem, out creditType);
		return smallestPrice/numCreditsSmallest;
	}
	
	/// <summary>
	/// Parses the store's price string. If that fails, the first digits-dot-digits run is used, so
	/// "$4.99" gives 4.99, but text holding only "5" gives -1.
	/// </summary>
	public static float GetPriceValue(string inventoryID)
	{
		string stringprice = Inventory.instance.GetPrice(inventoryID);
		
		float ret;
		if (float.TryParse(stringprice, out ret))
		{
			return ret;
		}
		
		Match m = Regex.Match(stringprice, @"\d+\.\d+");
		if (m.Success && float.TryParse(m.Value, out ret))
		{
			return ret;
		}
		
		return -1;
	}

	protected override void OnClick ()
	{
		// Captured before base.OnClick runs, so the old item's description is hidden first.
		UICreditShopItem previous = currentSelection as UICreditShopItem;
		if (previous != null)
		{			
			previous.m_DescriptionUI.SetActiveRecursively(false);
		}
		base.OnClick ();
		UpdateDisplay();
	}

	string FixString(string s)
	{
		return Localization.TryGet("MenuUI_Shop_" + s);
	}
	
	void OnShow()
	{
		UICreditShopItem selected = currentSelection as UICreditShopItem;
		if (selected != this)
		{
			m_DescriptionUI.SetActiveRecursively(false);			
		}
	}
	
	void OnPurchaseSuccess(string purchasedID)
	{
		// Reacts only to this item's own ID, and only for the game purchase item.
		if (productID == purchasedID && m_ProductID == Inventory.StoreItem.GamePurchase)
		{
			StartCoroutine(GoToNextLevel());			
		}
	}

	IEnumerator GoToNextLevel()
	{
		yield return new WaitForSeconds(0.5f);
		FBGameManager.instance.LoadNextLevel();
	}
}
