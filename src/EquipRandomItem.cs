using System;
using UnityEngine;

/// <summary>
/// Example script showing how to equip the item randomly when the button is clicked.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Only the first database is used, and the list index doubles as the item ID.
		var db = InvDatabase.list[0];
		if (db.items.Count == 0)
			return;
		
		// Random.Range excludes the int maximum, giving qualities 0 to 11.
		int qCount = 12;
		int index = UnityEngine.Random.Range(0, db.items.Count);
		var baseItem = db.items[index];
		var gi = new InvGameItem(index, baseItem);
		gi.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qCount);
		gi.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(gi);
	}
}
