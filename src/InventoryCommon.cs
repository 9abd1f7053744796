/*
 * Abstract singleton base for the inventory. The first instance to wake becomes the static
 * instance and survives scene loads, and any later instance destroys its GameObject. The abstract
 * members are the string-keyed purchase and display queries that store code reaches through
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class InventoryCommon : MonoBehaviour {
	#region singleton
	protected static InventoryCommon s_Instance = null;
	public static InventoryCommon instance { get { return s_Instance; } }
		
	protected virtual void Awake()
	{
	    if(s_Instance == null)
	    {
	        s_Instance = this;
	        DontDestroyOnLoad(gameObject);
	    }
	    else
	    {
	        Destroy(gameObject);
	        // Destroy is deferred to the end of the frame, so a subclass Awake still runs after
	        // this return and must check s_Instance == this.
	        return;
	    }
    }
	
	protected virtual void OnDestroy()
	{
	    // Only the live instance clears the static, so a destroyed duplicate cannot clear it.
	    if(s_Instance == this)
	    {
	        s_Instance = null;
	    }
	}
	#endregion
	
	public abstract void PurchaseItem(string stringID, int quantity);
	
	public abstract bool IsPurchased(string itemID);
	
	public abstract bool IsAvailable(string itemID);
	
	public abstract bool IsConsumable(string itemID);
	
	public abstract void UpdateItem(string stringId, string name, string description, string price, string formattedPrice);
	
	public abstract List<string> GetItemIDs ();

    public abstract string GetName (string id);
    public abstract string GetDescription(string id);
    public abstract string GetPrice(string id);
    public abstract string GetFormattedPrice(string id);
    public abstract int GetQuantity(string id);
}
