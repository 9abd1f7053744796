/*
 * The shared shop controller. It keeps one selected item, deselecting the old one and selecting
 * the new one on each change. Purchase buys the selection if it is affordable and shows the
 * not-enough-credit UI if it is not. OnShow restores the previous selection, or else the first
 * child item.
 */
using UnityEngine;

public class UIShopBase : MonoBehaviour
{
	protected UIShopItem m_SelectedItem;
	public UIWidgetCollection m_NotEnoughCredit;

	public virtual void OnSelectShopItem (UIShopItem item)
	{
		if (m_SelectedItem != null)
		{
			m_SelectedItem.OnDeselect();
		}
		m_SelectedItem = item;
		// OnSelect runs again after a purchase, so the item can refresh its selected state.
		m_SelectedItem.OnSelect();
	}

	protected virtual void Purchase ()
	{
		if (m_SelectedItem != null)
		{
			if (m_SelectedItem.canAfford)
			{
				m_SelectedItem.OnPurchase();
				m_SelectedItem.OnSelect();
			}
			else {
				m_NotEnoughCredit.ShowUI ();
			}
		}
	}
	
	/// <summary>
	/// Enables or disables rendering for every UIWidget under root.
	/// </summary>
	protected void SetRender(GameObject root, bool state)
	{
		foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>()) {
			widget.enabled = state;
		}
	}
	
	public virtual void OnShow()
	{
		var selected = m_SelectedItem;
		// Clearing the field first keeps OnSelectShopItem from deselecting the same item it is
		// about to reselect.
		m_SelectedItem = null;
		if (selected == null) 
			selected = GetComponentInChildren<UIShopItem>();
		if (selected != null)
		         OnSelectShopItem(selected);
	}
}
