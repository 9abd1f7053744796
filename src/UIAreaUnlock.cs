using UnityEngine;

/// <summary>
/// An area of the area select. Its lock (the UILock below it) shows while the area is locked, and
/// also while its unlock waits to be played, so that the unlock animation can open it.
/// </summary>
public class UIAreaUnlock : MonoBehaviour
{
	public string m_AreaName;
	
	void Start()
	{
		UILock areaLock = GetComponentInChildren<UILock>();
		if (areaLock)
		{
			bool unlocking = UIAreaUnlockAnim.doUnlock && UIAreaUnlockAnim.unlockArea.Contains(m_AreaName);
			areaLock.gameObject.SetActiveRecursively(unlocking || FBGameManager.instance.IsAreaLocked(m_AreaName));
		}
	}
}
