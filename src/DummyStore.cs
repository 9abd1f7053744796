/*
 * Simulates a cloud store by moving the IAP state machine through loading and purchase states
 * after half-second delays, using coroutines run on the state machine. Init must be called first,
 * because Purchase and Destroy both use the state machine it stores. A successful purchase credits
 * one unit to the inventory singleton and refreshes the matching store item.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System;

public class DummyStore : ICloudStore
{
	private IAPStateMachine m_StateMachine;
	
	public event Action<string, int> onPurchaseSuccess = delegate{};
	
	private IList<UIStoreItem> m_Items;

	
	public void Init (IAPStateMachine stateMachine, IList<UIStoreItem> products)
	{
		m_StateMachine = stateMachine;
		m_Items = products;
		m_StateMachine.SetState((int)IAPStateMachine.State.LoadingContent);
		m_StateMachine.StartCoroutine(ReadyAfter(0.5f));
	}
	
	public void Purchase(string productID)
	{
		m_StateMachine.SetState((int)IAPStateMachine.State.PurchaseInProgress);
		m_StateMachine.StartCoroutine(BuyAfter(0.5f, productID));
	}
	
	public void Destroy()
	{
		m_StateMachine.SetState((int)IAPStateMachine.State.Idle);
	}
	

	
	private IEnumerator ReadyAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		m_StateMachine.SetState((int)IAPStateMachine.State.Ready);
	}
	
	
	private IEnumerator BuyAfter(float delay, string id)
	{
		yield return new WaitForSeconds(delay);
		// Random.value lies in the range 0 to 1, so about nine purchases in ten succeed.
		if(Random.value < .9f)
		{
			onPurchaseSuccess(id, 1);
			InventoryCommon.instance.PurchaseItem(id, 1);
			
			// A product with no matching store item gives null here, and the display refresh is
			// skipped.
			UIStoreItem item = m_Items.FirstOrDefault(it => it.productID == id);
			
			if(item)
			{
				item.UpdateDisplay();
			}
			
			m_StateMachine.SetState((int)IAPStateMachine.State.Ready);
		}
		else
		{
			m_StateMachine.SetState((int)IAPStateMachine.State.PurchaseFailed);
		}

	}
}
