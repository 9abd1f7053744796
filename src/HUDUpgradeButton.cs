using UnityEngine;
using System.Collections;

/// <summary>
/// The upgrade of a HUD button, such as complete level. Once the uses are gone, Expire plays the
/// button's animation, if it has one, and switches the button off.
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
