/*
 * On Awake, deactivates either each direct child or the whole object, depending on m_ChildrenOnly.
 */
using UnityEngine;

public class SetInactive : MonoBehaviour {

	public bool m_ChildrenOnly;

	void Awake()
	{
		if (m_ChildrenOnly)
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
