using System;
using System.Collections.Generic;

/// <summary>
/// A platform store as the store page drives it: Init takes the page's state machine and items,
/// Purchase buys one product, and Destroy lets the store go.
/// </summary>
public interface ICloudStore
{
	event Action<string, int> onPurchaseSuccess;
	
	void Init(IAPStateMachine stateMachine, IList<UIStoreItem> products);
	
	void Purchase(string productID);
	
	void Destroy();
}
