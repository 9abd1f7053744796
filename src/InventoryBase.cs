/*
 * Keeps an inventory keyed by the enum T, with one entry per enum value and each quantity stored
 * in PlayerPrefs. The string overrides turn store product ids into T values with StringToItem and
 * then use the typed methods, so both kinds of id reach the same entries. Only the singleton
 * instance builds its dictionary. A duplicate is destroyed by the base Awake and leaves items
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InventoryBase<T> : InventoryCommon where T : IComparable
{
	
	protected class InventoryItem
	{
		private int m_Quantity;
		
		public InventoryItem(T _id, string _name, string _description, string _price, string _formattedPrice)
		{
			ID = _id;
			name = _name;
			description = _description;
			price = _price;
			formattedPrice = _formattedPrice;
			isConsumable = false;
			
			// PlayerPrefs returns 0 for a missing key, so a new item starts unowned. ID must be
			// assigned before this line because the key includes it.
			quantity = PlayerPrefs.GetInt(MakeKey("Quantity"));
		}
		
		public T ID { get; set; }
		
		public string name { get; set; }
		
		public string description { get; set; }
		
		public string price { get; set; }
		
		public string formattedPrice { get; set; }
		
		public bool isConsumable { get; set; }
		
		public int quantity
		{
			get { return m_Quantity; }
			set {
				m_Quantity = value;
				// Every assignment, including the += in PurchaseItem, writes the new value under
				// this item's key.
				PlayerPrefs.SetInt(MakeKey("Quantity"), value);
			}
		}
		
		public bool isPurchased { get { return m_Quantity > 0; }}
		
		private string MakeKey(string field)
		{
			// For an id Foo the key is InventoryItem.Foo.Quantity.
			return "InventoryItem."+ID+"."+field;
		}
	}
	
	/// <summary> The inventory items by id. </summary>
    protected IDictionary<T, InventoryItem> items;
	
	#region MonoBehaviour
	
    protected override void Awake()
	{
        base.Awake();    // Perform singleton check

        if (InventoryCommon.s_Instance == this)
		{

			// hardcode list
	        items = new Dictionary<T, InventoryItem>();
            foreach (T val in Enum.GetValues(typeof(T)))
            {
				// The name defaults to the enum name and the text fields hold placeholders until
				// UpdateItem supplies store data.
				items.Add(val, new InventoryItem(val, val.ToString(), "Discription", "---", "---"));
            }
        }
	}
	#endregion
	
	#region Methods
	
	public override List<string> GetItemIDs()
	{
		List<string> stringIds = new List<string>();
		
		foreach(T id in items.Keys)
		{
			stringIds.Add(ItemToString(id)); 
		}
		return stringIds;
	}
	
	public override void UpdateItem(string stringId, string name, string description, string price, string formattedPrice)
	{
		T id = StringToItem(stringId);
		
		// Enum.Parse in StringToItem throws on an unknown name, so an unrecognised product id
		// fails before any field is changed.
		items[id].name = name;
		items[id].description = description;
		items[id].price = price;
		items[id].formattedPrice = formattedPrice;
	}
	
	/// <summary>
	/// The quantity is added rather than set, so repeated purchases accumulate before OnPurchase
	/// runs.
	/// </summary>
	public void PurchaseItem(T itemID, int quantity)
	{
		// store purchase data
		items[itemID].quantity+= quantity;
		
		OnPurchase(itemID);
	}
	
	public override void PurchaseItem(string stringID, int quantity)
	{
		T id = StringToItem(stringID);
		PurchaseItem(id, quantity);
	}
	
	public bool IsPurchased(T itemID)
	{
		if(items.Keys.Contains(itemID))
			return items[itemID].isPurchased;
		return false; // don't assume contract
	}
	
	public override bool IsPurchased(string itemID)
	{
		return IsPurchased(StringToItem(itemID));
	}
	
	public override bool IsConsumable(string itemID)
	{
		return GetItem(itemID).isConsumable;
	}
	
	public override bool IsAvailable(string itemID)
	{
		InventoryItem item = GetItem(itemID);
		// An owned non-consumable is unavailable, while a consumable stays available whatever its
		// quantity.
		return !item.isPurchased || item.isConsumable;			   
	}

    public virtual string ItemToString(T itemID)
    {
		// Ids containing credit lose their underscores and gain an _m suffix: CREDIT_10 becomes
		// credit_10, then credit10, then credit10_m.
		string stringItem = itemID.ToString().ToLower(); 
		
		if( stringItem.Contains("credit") ) {
			stringItem = stringItem.Replace("_", string.Empty);
			stringItem += "_m";
		}
		
		return stringItem;	
    }
	
	/// <summary>
	/// Reverses ItemToString. For credit10_m the suffix is removed to give credit10, an underscore
	/// is inserted at index 6 to give credit_10, and the result is parsed case-insensitively back
	/// to the enum. Index 6 is where the six letters of credit end.
	/// </summary>
	public virtual T StringToItem(string itemID)
	{
	  string enumString = itemID;
      int index = itemID.IndexOf("_m");
	  if(index > 0)
  	  {
	  	enumString = enumString.Remove(index);
		enumString = enumString.Insert(6, "_");
	  }
	  
		return (T)Enum.Parse(typeof(T), enumString, true);
	}

	protected virtual void OnPurchase(T item) {}
	
	#endregion

	#region Debug methods
	/// <summary>
	/// Zeroes every quantity, which rewrites each item's key, then flushes PlayerPrefs to disk.
	/// </summary>
	public void Reset()
	{
		PlayerPrefs.SetString("Inventory", string.Empty);
		foreach(InventoryItem item in items.Values)
		{
			item.quantity = 0;
		}
		PlayerPrefs.Save();
	}
	#endregion

	#region UIStoreItem interface
	public override string GetName (string id) { return GetItem(id).name; }
	public override string GetDescription(string id) { return GetItem(id).description; }
	public override string GetPrice(string id) { return GetItem(id).price; }
	public override string GetFormattedPrice(string id) { return GetItem(id).formattedPrice; }
	public override int GetQuantity(string id) { return GetItem(id).quantity; }


	/// <summary>
	/// Every enum value has an entry, so once the id parses, the lookup succeeds on the singleton
	/// instance.
	/// </summary>
	private InventoryItem GetItem(string id)
	{
		return items[StringToItem(id)];
	}
	#endregion
}
