/*
 * Hides all child labels, then shows one hint. The hint unlocked exactly at the current index
 * wins, or else a random one already unlocked.
 */
using UnityEngine;
using System.Linq;

public class UIHintSystem : MonoBehaviour 
{
	void Start ()
	{
		foreach(UILabel label in GetComponentsInChildren<UILabel>(true))
		{
			label.gameObject.active = false;
		}
		// For example, a MaxProgress of 3 gives index 2, admitting hints with m_AvailableFrom of 2
		// or less.
		int curLevelIndex = FBGameManager.instance.MaxProgress() -1;
		
		var enabledHints = GetComponentsInChildren<UIHint>(true).Where(hint => hint.m_AvailableFrom <= curLevelIndex);
		int count = enabledHints.Count();
		if (count > 0)
		{
			UIHint targetHint = enabledHints.FirstOrDefault(hint => hint.m_AvailableFrom == curLevelIndex);
			if (targetHint == null)
			{
				int randomIndex = Random.Range(0, enabledHints.Count());
				targetHint = enabledHints.ElementAt(randomIndex);
			}
			
			targetHint.gameObject.active = true;
		}
	}
}
