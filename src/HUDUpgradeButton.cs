using UnityEngine;
using System.Collections;

/// <summary>
/// HUD button that spends an upgrade, such as complete level. When the uses are gone it plays its
/// animation, if it has one, and switches off.
/// </summary>
public class HUDUpgradeButton : MonoBehaviour
{
	public UpgradeFactory.UpgradeType m_Type = UpgradeFactory.UpgradeType.CompleteLevel;
	
	public Upgrade upgrade
	{
		get { return UpgradeFactory.GetUpgrade(m_Type); }
	}
	
	public IEnumerator Expire()
	{
		if (animation)
		{
			animation.Play();
			while (animation.isPlaying)
			{
				yield return null;
			}
		}
		gameObject.SetActiveRecursively(false);
	}
}
