/*
 * Shows only the sprite whose index equals the given goal tier and keeps that index for
 * SwapGoalAfterWithBefore. A tier outside the array's range hides every sprite.
 */
using UnityEngine;

public class UIResultScoreIcon : MonoBehaviour
{
	public UISprite[] m_Sprites;
	
	int m_SpriteIndex;
	public int spriteIndex {
		get {
			return m_SpriteIndex;
		}
	}
	
	public void Set(int goalCreditTier)
	{
		m_SpriteIndex = goalCreditTier;
		for (int i=0; i<m_Sprites.Length; i++) {
			m_Sprites[i].enabled = i == m_SpriteIndex;
		}
	}
}
