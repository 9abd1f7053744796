using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Sits on the store page, above its IAPStateMachine and UIStoreItems. It asks the platform for the
/// product list (response tells how that went), and while the page is shown it runs the platform
/// store: the items' OnBuyClicked goes to the store, and each purchase it reports goes back to the
/// items as OnPurchaseSuccess.
/// </summary>
public class ProductLoader : MonoBehaviour
{
	public enum ResponseType
	{
		Success,
		InProgress,
		Failed
	}
	
	// Nothing is loaded at first, so the first store to start asks for the list again.
	private static ResponseType s_Response = ResponseType.Failed;
	public static ResponseType response
	{
		get { return s_Response; }
	}
	
	public static event Action<ResponseType> onResponseChange = a => {};
	
	private ICloudStore m_Store;
	
	protected virtual void Awake()
	{
		SubscribeToStoreEvents();
		RequestProducts();
	}
	
	void OnDestroy()
	{
		UnsubscribeToStoreEvents();
		OnHide();
	}
	
	/// <summary>
	/// Asks the loader of the scene for the product list again.
	/// </summary>
	public static void Retry()
	{
		ProductLoader loader = (ProductLoader)FindObjectOfType(typeof(ProductLoader));
		if (loader)
		{
			loader.RequestProducts();
		}
	}
	
	void RequestProducts()
	{
		// The product ids come from the inventory; without one there is nothing to ask for yet.
		if (InventoryCommon.instance)
		{
			SetResponse(ResponseType.InProgress);
			LoadProducts(InventoryCommon.instance.GetItemIDs());
		}
	}
	
	/// <summary>
	/// With no platform store to ask, the list is the inventory's own catalogue.
	/// </summary>
	protected virtual void LoadProducts(IList<string> productIds)
	{
		OnProductListRecieve(productIds.Count > 0);
	}
	
	protected void OnProductListRecieve(bool success)
	{
		SetResponse(success ? ResponseType.Success : ResponseType.Failed);
	}
	
	static void SetResponse(ResponseType newResponse)
	{
		s_Response = newResponse;
		onResponseChange(newResponse);
	}
	
	/// <summary>
	/// Hooks for loaders that listen to a platform store's events.
	/// </summary>
	protected virtual void SubscribeToStoreEvents()
	{
	}
	
	protected virtual void UnsubscribeToStoreEvents()
	{
	}
	
	/// <summary>
	/// The base store has no billing: its purchases end in ParentalMode or NetworkError.
	/// </summary>
	protected virtual ICloudStore CreatePlatformStore()
	{
		return new OnlineStoreBase();
	}
	
	void OnShow()
	{
		if (m_Store == null)
		{
			m_Store = CreatePlatformStore();
			m_Store.onPurchaseSuccess += OnStorePurchase;
			m_Store.Init(GetComponentInChildren<IAPStateMachine>(), GetComponentsInChildren<UIStoreItem>());
		}
	}
	
	void OnHide()
	{
		if (m_Store != null)
		{
			m_Store.onPurchaseSuccess -= OnStorePurchase;
			m_Store.Destroy();
			m_Store = null;
		}
	}
	
	void OnBuyClicked(string productID)
	{
		if (m_Store != null)
		{
			m_Store.Purchase(productID);
		}
	}
	
	void OnStorePurchase(string productID, int quantity)
	{
		foreach (UIStoreItem item in GetComponentsInChildren<UIStoreItem>())
		{
			item.SendMessage("OnPurchaseSuccess", productID, SendMessageOptions.DontRequireReceiver);
		}
	}
}
