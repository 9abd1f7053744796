using UnityEngine;

/// <summary>
/// Base of the game's buttons. NGUI sends OnClick only while the collider is enabled; the base click
/// plays m_ClickSound. SetClickable switches the collider and tints the sprite.
/// </summary>
public class UIButton : MonoBehaviour
{
	public UILabel label;
	public UISprite sprite;

	public Color m_EnabledColor = Color.white;
	public Color m_DisabledColor = Color.gray;

	public AudioClip m_ClickSound;

	protected virtual void OnClick()
	{
		NGUITools.PlaySound(m_ClickSound);
	}

	public virtual void SetClickable(bool clickable)
	{
		if (collider)
		{
			collider.enabled = clickable;
		}

		if (sprite)
		{
			sprite.color = clickable ? m_EnabledColor : m_DisabledColor;
		}
	}
}
