/*
 * Fades a UISprite's alpha over time. FadeUp starts opaque, fades out and then hides the sprite.
 * FadeDown starts clear and fades to opaque. Update moves alpha by a signed per-second rate until
 * it reaches the end value, then zeroes the rate.
 */
using UnityEngine;

public class ScreenFade : MonoBehaviour
{
	public bool m_FadeUpOnStart;
	
	private float alphaChange = 0;
	
	void OnEnable()
	{
		// Enabling stops any running fade and shows the sprite at its current alpha.
		alphaChange = 0;
		GetComponent<UISprite>().enabled = true;
	}
	
	void Update()
	{
		if (alphaChange != 0)
		{
			Color c = GetComponent<UISprite>().color;
			c.a += alphaChange * Time.deltaTime;
			
			if (alphaChange < 0 && c.a <= 0)
			{
				c.a = 0;
				alphaChange = 0;
				GetComponent<UISprite>().enabled = false;
			}
			else if (alphaChange > 0 && c.a >= 1)
			{
				c.a = 1;
				alphaChange = 0;
			}
						
			GetComponent<UISprite>().color = c;
		}
	}
	
	public void FadeUp(float duration = 1)
	{
		// A duration of 0.5 gives a rate of -2, so the sprite clears in half a second.
		alphaChange = -1.0f / duration;
		SetAlpha(1);
		GetComponent<UISprite>().enabled = true;
	}
	
	public void FadeDown(float duration = 1)
	{
		alphaChange = 1.0f / duration;
		SetAlpha(0);
		GetComponent<UISprite>().enabled = true;
	}
	
	private void SetAlpha(float alpha)
	{
		Color c = GetComponent<UISprite>().color;
		c.a = alpha;
		GetComponent<UISprite>().color = c;
	}
	
	public void SetBlack()
	{
		SetAlpha(1);
		GetComponent<UISprite>().enabled = true;
	}
}
