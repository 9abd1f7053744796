/*
 * Shows the second sprite when a reward was scored and the first otherwise, and disables every
 * other sprite.
 */
using UnityEngine;

public class UIResultRewardIcon : MonoBehaviour
{
	public UISprite[] m_Sprites;
	
	public void Set(bool rewardScored)
	{
		int spriteIndex = rewardScored? 1 : 0;
		for (int i=0; i<m_Sprites.Length; i++) {
			m_Sprites[i].enabled = i == spriteIndex;
		}
	}
}
