// Stand-in for NGUI's UIFilledSprite: a sprite drawn only up to its fill amount, 0 (empty) to 1 (full).
using UnityEngine;

public class UIFilledSprite : UISprite
{
	float m_FillAmount = 1f;

	public float fillAmount
	{
		get { return m_FillAmount; }
		set { m_FillAmount = Mathf.Clamp01(value); }
	}
}
