/*
 * On show, sends OnClick to the first store item, ordered by GameObject name, that is consumable
 * or not yet purchased; if none matches, nothing is clicked.
 */
using UnityEngine;
using System.Linq;

public class UIShopSelectFirstItem : MonoBehaviour 
{
	private void OnShow() 
	{
		Inventory inventory = Inventory.instance;
		UIStoreItem firstAvailable = 
		(
			from UIStoreItem item in GetComponentsInChildren<UIStoreItem>()
			orderby item.name
			where inventory.IsConsumable(item.productID) || !inventory.IsPurchased(item.productID)
			select item
		).FirstOrDefault();
		
		if (firstAvailable)
		{
			firstAvailable.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
