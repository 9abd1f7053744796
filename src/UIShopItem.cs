/*
 * Base shop entry: a clickable button whose virtual price, bought, afford, buy and unlocked rules
 * default to a freely available item, and subclasses override them. A click passes the item up to
 * its ancestors as OnSelectShopItem. Selecting it then fills the shared title, description, buy
 * button and price widgets from those rules, while deselecting only resets the background sprite.
 */
using UnityEngine;

public class UIShopItem : UIButton
{
	public string m_Title;
	public string m_Description;
	public UILabel m_TitleLabel;
	public UILabel m_DescriptionLabel;
	public UIButtonBuy m_BuyButton;

	public int m_Price;
	public FBGameManager.CreditType m_CreditType;
	public UILabel m_PriceLabel;
	public GameObject m_PriceObject;
	public UISprite m_Background;

	public virtual int price
	{
		get{return m_Price;}
	}

	public virtual string priceString
	{
		get{return price.ToString();}
	}

	public virtual bool isBought
	{
		get{return false;}
	}

	public virtual bool canAfford
	{
		get{return true;}
	}

	public virtual bool canBuy
	{
		get{return !isBought;}
	}

	public virtual bool unlocked
	{
		get{return true;}
	}

	protected virtual void Start()
	{

	}

	
	
	protected override void OnClick()
	{
		base.OnClick();
		// Reaches matching methods on this object and its parents, with this item as the argument.
		SendMessageUpwards("OnSelectShopItem", this);
	}
	
	public virtual void OnSelect()
	{
		if(m_Background != null)
		{
			m_Background.spriteName = "BOX_withRay Yellow";
		}

		m_TitleLabel.text = Localization.TryGet(m_Title);
		m_DescriptionLabel.text = Localization.TryGet(m_Description);
		m_BuyButton.gameObject.SetUI(unlocked);
		m_BuyButton.SetClickable(canBuy);
		m_PriceLabel.text = price.ToString();
		// The price is hidden both for items that cannot be bought and for locked ones.
		m_PriceObject.SetUI(canBuy && unlocked);
	}

	public virtual void OnDeselect()
	{
		if(m_Background != null)
		{
			m_Background.spriteName = "BOX_withRay";
		}
	}
	
	public virtual bool OnPurchase()
	{
		return true;
	}
}
