using System;
using UnityEngine;

/// <summary>
/// Script attached to equipment slots in the Inventory 2 demo scene.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// With no equipment assigned, the slot shows nothing.
	/// </summary>
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// When an item is dropped, equip it to the appropriate slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment, the dropped item is handed back unchanged.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
