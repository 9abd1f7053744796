using UnityEngine;

/// <summary>
/// A product on the store page. A click selects it (a second click deselects it, where allowed),
/// and the Purchase message of its buy button asks the page to buy it.
/// </summary>
public abstract class UIStoreItem : UIButton
{
	private static UIStoreItem s_CurrentSelection;
	public static UIStoreItem currentSelection
	{
		get { return s_CurrentSelection; }
	}
	
	public abstract string productID { get; }
	
	protected virtual bool deselectOnSecondClick
	{
		get { return true; }
	}
	
	/// <summary>
	/// Shows the store's price on the button's label.
	/// </summary>
	public virtual void UpdateDisplay()
	{
		if (label)
		{
			label.text = InventoryCommon.instance.GetFormattedPrice(productID);
		}
	}
	
	/// <summary>
	/// Consumables can always be bought again, other products only once.
	/// </summary>
	public bool CanBuy()
	{
		return InventoryCommon.instance.IsAvailable(productID);
	}
	
	protected override void OnClick()
	{
		base.OnClick();
		s_CurrentSelection = (s_CurrentSelection == this && deselectOnSecondClick) ? null : this;
	}
	
	void Purchase()
	{
		if (CanBuy())
		{
			SendMessageUpwards("OnBuyClicked", productID, SendMessageOptions.DontRequireReceiver);
		}
	}
}
