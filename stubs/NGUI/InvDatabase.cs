// Stand-in for NGUI's example InvDatabase: a scene object holding a list of base items.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	// The databases in the scene, in the order they were made.
	public static InvDatabase[] list
	{
		get
		{
			Object[] found = FindObjectsOfType(typeof(InvDatabase));
			InvDatabase[] dbs = new InvDatabase[found.Length];
			for (int i = 0; i < found.Length; i++)
				dbs[i] = (InvDatabase)found[i];
			return dbs;
		}
	}

	// id32 holds the database ID in its upper 16 bits and the item's index in its list in the lower 16; null if unknown.
	public static InvBaseItem FindByID(int id32)
	{
		int dbID = id32 >> 16;
		int index = id32 & 0xFFFF;
		foreach (InvDatabase db in list)
			if (db.databaseID == dbID && index < db.items.Count)
				return db.items[index];
		return null;
	}
}
