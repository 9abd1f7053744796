/*
 * Base cloud store that turns ProductLoader progress and purchase results into IAPStateMachine
 * states and credits the inventory singleton after a successful purchase. Init must run first: it
 * stores the state machine, sorts the store items by GameObject name, subscribes through the
 * virtual hooks, retries a failed load and then applies the loader's current response. A subclass
 * provides the real store by overriding the hooks and Purchase and by calling the protected
 * purchase callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;

public class OnlineStoreBase : ICloudStore
{
	#region Callbacks and events
	
    public event Action<string, int> onPurchaseSuccess = delegate { };
	
	protected IAPStateMachine m_StateMachine;
	private IList<UIStoreItem> m_ShopItems;
	
	public void Init(IAPStateMachine stateMachine, IList<UIStoreItem> products)
	{
		m_StateMachine = stateMachine;
		
		m_ShopItems = products.OrderBy(item => item.gameObject.name).ToList();
		
		SubscribeToStoreEvents();
		
		if(ProductLoader.response == ProductLoader.ResponseType.Failed)
		{
			// The response is read again after Retry, so if the retry changed it, the new value
			// decides the state.
			ProductLoader.Retry();
		}
		OnLoaderChange(ProductLoader.response);
	}
	
	public virtual void Purchase(string productID)
	{
		// Without an override, a purchase never completes: it shows NetworkError after a failed
		// load and ParentalMode otherwise.
		if(ProductLoader.response == ProductLoader.ResponseType.Failed)
			m_StateMachine.SetState((int)IAPStateMachine.State.NetworkError);
		else
			m_StateMachine.SetState((int)IAPStateMachine.State.ParentalMode);
	}
	
	/// <summary>
	/// Unsubscribes from the store events and sets the state machine to idle
	/// </summary>
	public void Destroy()
	{
		UnsubscribeFromStoreEvents();
		
		m_StateMachine.SetState((int)IAPStateMachine.State.Idle);
	}
	#endregion

	#region Updating store
	/// <summary>
	/// Callback from the product loader in case we receive items from the store
	/// </summary>
	private void UpdateShopItems()
	{
		m_StateMachine.SetState((int)IAPStateMachine.State.Ready);
	}
	
	/// <summary>
	/// Loader state callback. Dependant on state different logic will be executed.
	/// </summary>
	/// <param name='newState'>
	/// New state.
	/// </param>
	private void OnLoaderChange (ProductLoader.ResponseType newState)
	{
		switch (newState) 
		{
		case ProductLoader.ResponseType.Success:
			// The handler subscribes only while loading is InProgress and unsubscribes on Success
			// or Failed, so it stays attached until loading settles.
			ProductLoader.onResponseChange -= OnLoaderChange;
			UpdateShopItems();
			break;
		case ProductLoader.ResponseType.InProgress:
			Debug.Log("Requesting product info");
			ProductLoader.onResponseChange += OnLoaderChange;
			m_StateMachine.SetState((int)IAPStateMachine.State.LoadingContent);
			break;
		case ProductLoader.ResponseType.Failed:
			ProductLoader.onResponseChange -= OnLoaderChange;
			m_StateMachine.SetState((int)IAPStateMachine.State.NetworkError);
			break;
		}
	}
	#endregion

	#region Purchase callbacks
	protected void OnPurchaseSuccessful(string productId, int quantity)
	{
		Debug.Log("Purchase successfull: " + productId);
		// The state returns to Ready before the inventory is credited and the listeners are told.
		m_StateMachine.SetState((int)IAPStateMachine.State.Ready);

		InventoryCommon.instance.PurchaseItem(productId, quantity);
		
		onPurchaseSuccess(productId, quantity);

		// update UI
		UIStoreItem item = m_ShopItems.FirstOrDefault(it => it.productID == productId);

		// A product with no store item gives null here, and the display refresh is skipped.
		if(item)
		{
			item.UpdateDisplay();
		}
	}
	
	protected void OnPurchaseFailed(string error)
	{
		Debug.Log("Purchase failed: " + error);
		m_StateMachine.SetState((int)IAPStateMachine.State.PurchaseFailed);
	}
	
	protected void OnPurchaseCancelled(string reason)
	{
		Debug.Log("Purchase failed: " + reason);
		// A cancelled purchase returns to Ready rather than PurchaseFailed.
		m_StateMachine.SetState((int)IAPStateMachine.State.Ready);
	}
	#endregion

	#region Abstract methods
	protected virtual void SubscribeToStoreEvents ()
	{
	}

	protected virtual void UnsubscribeFromStoreEvents ()
	{		
	}
	#endregion
}
