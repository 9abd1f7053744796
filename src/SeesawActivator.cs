/*
 * When enabled, deactivates m_Opposite and its children, if one is set.
 */
using UnityEngine;

public class SeesawActivator : MonoBehaviour
{
	public GameObject m_Opposite;
	
	void OnEnable()
	{
		if (m_Opposite != null)
		{
			m_Opposite.SetActiveRecursively(false);
		}
	}
}
