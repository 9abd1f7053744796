// Stand-in for Prime31's IAP combo (global namespace): billing answers unpaid, so a restore finds no purchases.
using System;
using UnityEngine;

public static class IAP
{
	public static void init(string androidPublicKey)
	{
		Debug.Log("IAP: init");
	}

	// The handler gets each restored product id: none here.
	public static void restoreCompletedTransactions(Action<string> completionHandler)
	{
		Debug.Log("IAP: restore: no purchases to restore");
	}
}
