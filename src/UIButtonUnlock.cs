/*
 * Shows an unlock button whose popup follows the area picked in a swiper. Each selection change
 * looks up the matching popup in m_SelectionMap and caches its buy button. Widgets and colliders
 * are enabled only while the button is active and that buy button reports locked levels. A click
 * opens the cached popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIButtonUnlock : UIComponent
{
	public UIWidgetCollection m_StoreWidgetCollection;
	public UISwipeActivator m_AreaSelect;

	[Serializable]
	public class SelectionToCollection
	{
		public GameObject selection;
		public UIWidgetCollection collection;
	}

	public List<SelectionToCollection> m_SelectionMap;

	private UIWidgetCollection m_Popup;
	private UIButtonUnlockBuy m_BuyButton;

	private void Start()
	{
		
		
		// The store collection serves as the popup until a swipe selection replaces it.
		if (m_StoreWidgetCollection)
		{
			m_Popup = m_StoreWidgetCollection;
			m_BuyButton = m_Popup.GetComponentInChildren<UIButtonUnlockBuy>();
		}
		if (m_AreaSelect)
		{
			m_AreaSelect.onSelectionChange += OnSelectionChange;
		}
	}
	
	private void OnDestroy()
	{
		if (m_AreaSelect)
		{
			m_AreaSelect.onSelectionChange -= OnSelectionChange;
		}
	}
	
	private void OnClick()
	{
		m_Popup.ShowUI();
	}
	
	public override void SetUIRender(bool active, UIWidgetCollection collection)
	{
		bool render = active && ShouldShow();
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			widget.enabled = render;
		}
		foreach (Collider col in GetComponentsInChildren<Collider>())
		{
			col.enabled = render;
		}
	}
	
	private bool ShouldShow()
	{
		if (m_Popup != null && m_BuyButton != null)
		{
			return !m_BuyButton.IsBought();
		}
		return false;
	}

	private void OnSelectionChange(GameObject selection)
	{
		// Matches on m_AreaSelect.selected, not the argument, and the first matching entry wins.
		// With no match, both references are cleared, so ShouldShow returns false and the button
		// hides.
		IEnumerable<UIWidgetCollection> match = m_SelectionMap.Where(sc => sc.selection == m_AreaSelect.selected).Select(sc => sc.collection);
		if (match.Count() > 0)
		{
			m_Popup = match.First();
			m_BuyButton = m_Popup.GetComponentInChildren<UIButtonUnlockBuy>();
		}
		else 
		{
			m_Popup = null;
			m_BuyButton = null;
		}
		SetUIRender(gameObject.IsVisible() && m_Popup != null, null);
	}
}
