using UnityEngine;
using System;

public class ChinaMobile : MonoBehaviour {
	
	public static event Action<bool> initialisedEvent;
	public static event Action<string, int> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	
	static string g_ProductId = string.Empty;
	
	void Start()
	{
	}
	
	public static void Init()
	{
#if UNITY_ANDROID
		Debug.Log("China Mobile: CALLING INIT...");
		CallAndroidJava("unityInit");
#endif
	}
	
	public static bool CanMakePayments()
	{
		return true;
	}
	
	public static void PurchaseProduct(string productID)
	{
		Debug.Log("CHINA MOBILE UNITY: Starting purchase of " + productID);
		
		g_ProductId = productID;

#if UNITY_ANDROID
		CallAndroidJava("unityPurchase", productID);
#endif	
	}
	
	void OnInitComplete(string error)
	{
		Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!CHINA MOBILE UNITY: INIT COMPLETE: " + error);

		if(initialisedEvent != null) initialisedEvent(string.IsNullOrEmpty(error));
	}

	void OnPurchaseComplete(string error)
	{
		if(string.IsNullOrEmpty(error))
		{
			Debug.Log("CHINA MOBILE: PURCHASE COMPLETE!");
			if(purchaseSuccessfulEvent!=null) purchaseSuccessfulEvent(g_ProductId, 1);
		}
		else
		{
			Debug.Log("CHINA MOBILE: PURCHASE FAILED: " + error);
			if(purchaseFailedEvent!=null) purchaseFailedEvent("Failed");
		}
		
		g_ProductId = string.Empty;
	}
	
	static void CallAndroidJava(string methodName, params object[] args)
	{
#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call(methodName, args);
		Debug.Log(methodName + " Called");
#endif
	}
}
