using UnityEngine;
using System;

public class China360 : MonoBehaviour {
	
	public static event Action<string,int> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	private string mStrTryAccount = null;
	
	static string g_ProductId = string.Empty;
	
	void Start()
	{
	}
	
	public static void Init(string receiverGameObject)
	{
#if UNITY_ANDROID
		CallAndroidJava("unityCallOnSceneLoad");
		CallAndroidJava("unityCallSetOrientation", true);
#endif
	}
	
	public static void Login()
	{
#if UNITY_ANDROID
		CallAndroidJava("unityCallSdkLogin");
#endif
	}
	
	public static bool CanMakePayments()
	{
		return true;
	}
	
	
	public static void PurchaseProduct(string productID, string title, string price, bool isConsumable)
	{
		Debug.Log("CHINA360: Starting purchase of " + productID);
		
		g_ProductId = productID;
		
		int priceInCent = int.Parse(price)*100; 
		string userdata = string.Empty;
		
#if UNITY_ANDROID
		CallAndroidJava("unityCallSdkPurchase", productID, title, priceInCent.ToString(), userdata);
#endif	
	}
	
	void OnInitComplete(string data)
	{
		Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!CHINA360: INIT COMPLETE: " + data);
	}
	
	void OnLoginComplete(string userID)
	{
		if(userID.Equals("-1"))
			Debug.Log("CHINA360: LOGIN FAILED!");
		else
		{
			Debug.Log("CHINA360: LOGIN COMPLETE: " + userID);
		}
	}

	void OnPurchaseComplete(string errorCode)
	{
		int errCode = int.Parse(errorCode);
		switch(errCode)
		{
		case 0: //success
			Debug.Log("CHINA360: PURCHASE COMPLETE!");
			if(purchaseSuccessfulEvent!=null) purchaseSuccessfulEvent(g_ProductId, 1);
			break;
		case -1: // tradecanceled
			Debug.Log("CHINA360: PURCHASE CANCELLED");
			if(purchaseCancelledEvent!=null) purchaseCancelledEvent("Cancelled");
			break;
		case 1: // tradeerror
			Debug.Log("CHINA360: PURCHASE FAILED");
			if(purchaseFailedEvent!=null) purchaseFailedEvent("Failed");
			break;
		case -2: // traderuning
			Debug.Log("CHINA360: PURCHASE ONGOING");
			//should generally never hit this..
			break;
		}
		
		g_ProductId = string.Empty;
	}

	void setTryAccount( string strTryAccount )
	{
		mStrTryAccount = strTryAccount;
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
