// Stand-in for NGUI's example UIItemSlot: a slot that shows its item's name and, when clicked, swaps it with the item in hand.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	public UILabel label;

	// The item picked up by the last click, shared by all slots.
	static InvGameItem s_Held;

	// Engine.Reset: nothing in hand.
	internal static void Reset()
	{
		s_Held = null;
	}

	protected abstract InvGameItem observedItem { get; }

	// Puts the item in the slot and returns what it replaced (or the item itself when the slot refuses it).
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		s_Held = Replace(s_Held);
	}

	void Update()
	{
		if (label != null)
		{
			InvGameItem item = observedItem;
			label.text = (item != null) ? item.name : "";
		}
	}
}
