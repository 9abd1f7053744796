/*
 * Deactivates this object and its children on Awake unless the running platform is in
 * m_ActivePlatforms. An empty list always deactivates it.
 */
using UnityEngine;

public class SetActivePlatform : MonoBehaviour {

	public RuntimePlatform[] m_ActivePlatforms;
	
	void Awake()
	{
		bool active = false;
		foreach (var platform in m_ActivePlatforms)
		{
			if (platform == Application.platform)
			{
				active = true;
				break;
			}
		}
		if (!active)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
