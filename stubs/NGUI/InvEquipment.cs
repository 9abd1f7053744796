// Stand-in for NGUI's example InvEquipment: the items a character wears, at most one per slot.
using System.Collections.Generic;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	Dictionary<InvBaseItem.Slot, InvGameItem> m_Items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	// Puts the item in its own slot and returns the one it replaced.
	public InvGameItem Equip(InvGameItem item)
	{
		return (item != null && item.baseItem != null) ? Replace(item.baseItem.slot, item) : item;
	}

	// Returns the slot's previous item; null empties the slot, and an item made for another slot is handed back unequipped.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && (item.baseItem == null || item.baseItem.slot != slot))
			return item;
		InvGameItem previous = GetItem(slot);
		if (item != null)
			m_Items[slot] = item;
		else
			m_Items.Remove(slot);
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return m_Items.TryGetValue(slot, out item) ? item : null;
	}
}
