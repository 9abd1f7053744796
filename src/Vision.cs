using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What a defender sees: the enabled colliders whose objects are within range of this object.
/// A collider coming into range gets OnVisionEnter(Collider) sent up to the defender, and one
/// leaving gets OnVisionExit(Collider). Nothing is seen while the object is inactive.
/// </summary>
public class Vision : MonoBehaviour
{
	public float range = 5.0f;

	private List<Collider> m_Seen = new List<Collider>();

	void OnDisable()
	{
		m_Seen.Clear();
	}

	void Update()
	{
		List<Collider> seen = new List<Collider>();
		foreach (Collider other in FindObjectsOfType(typeof(Collider)))
		{
			if (other.enabled && Vector3.Distance(transform.position, other.transform.position) <= range)
			{
				seen.Add(other);
			}
		}

		foreach (Collider other in seen)
		{
			if (!m_Seen.Contains(other))
			{
				SendMessageUpwards("OnVisionEnter", other, SendMessageOptions.DontRequireReceiver);
			}
		}

		foreach (Collider other in m_Seen)
		{
			// A destroyed collider is dropped without a message.
			if (other && !seen.Contains(other))
			{
				SendMessageUpwards("OnVisionExit", other, SendMessageOptions.DontRequireReceiver);
			}
		}
		m_Seen = seen;
	}
}
