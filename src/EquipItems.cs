using System;
using UnityEngine;

/// <summary>
/// Example script showing how to automatically equip a specific game item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();

			// If the object has no equipment component, add it
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// Random.Range excludes the int maximum, so quality is drawn from 0 to 11.
			int qCount = 12;

			foreach (int itemID in itemIDs)
			{
				// Try to find this item's base
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				// Unknown IDs are skipped with a warning, and the loop moves on.
				if (baseItem != null)
				{
					// Random item quality
					InvGameItem gi = new InvGameItem(itemID, baseItem);
					gi.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qCount);

					// Randomize the item's level within its level range
					gi.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

					// Equip this item
					equipment.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}

		// Removes only this script after one run; the equipped items stay.
		Destroy(this);
	}
}
