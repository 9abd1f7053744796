// Stand-in for NGUI's example InvBaseItem: a kind of item in a database, with the slot it goes in and its level range.
using System;

[Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Body,
		Bracers,
		Boots,
	}

	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}
