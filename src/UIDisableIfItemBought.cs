/*
 * Deactivates this object and its children on show once the given item is purchased.
 */
using UnityEngine;

public class UIDisableIfItemBought : MonoBehaviour
{
	public Inventory.StoreItem m_ProductID;
    void OnShow()
    {
		if (Inventory.instance.IsPurchased(m_ProductID))
		{
			gameObject.SetActiveRecursively(false);
		}
    }
}
