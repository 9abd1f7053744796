// Stand-in for NGUI's example InvGameItem: one item made from a base item, with its own quality and level.
using System;

[Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Poor,
		Worn,
		Plain,
		Sturdy,
		Fine,
		Improved,
		Superior,
		Rare,
		Enchanted,
		Epic,
		Legendary,
	}

	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		baseItem = bi;
	}

	// "Rare Sword".
	public string name
	{
		get { return (baseItem != null) ? quality + " " + baseItem.name : null; }
	}
}
