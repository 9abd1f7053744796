// Stand-in for Prime31's IAP combo (global namespace): billing answers unpaid, so a restore finds no purchases.
using System;
using UnityEngine;

public static class IAP
{
	static bool g_Initialised;

	public static void init(string androidPublicKey)
	{
		g_Initialised = true;
		Debug.Log("IAP: init");
	}

	// The handler gets each restored product id: none here.
	public static void restoreCompletedTransactions(Action<string> completionHandler)
	{
		Debug.Log(g_Initialised ? "IAP: restore: no purchases to restore" : "IAP: restore before init");
	}
}
