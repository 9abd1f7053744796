/*
 * Keeps the first instance alive across scene loads and destroys any later duplicate.
 */
using UnityEngine;

public class PersistentObjects : MonoBehaviour
{
	static PersistentObjects m_Singleton = null;
	
	void Awake()
	{
		if (m_Singleton == null)
		{
			m_Singleton = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
