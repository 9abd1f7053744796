/*
 * A buy button that sends Purchase up the hierarchy on click and can switch to a free look. Start
 * saves the original sprite and label key so that SetFree(false) can restore them.
 */
using UnityEngine;

public class UIButtonBuy : UIButton 
{
	protected string m_SpriteName;
	protected string m_LabelKey;

	protected bool m_IsFree;
	
	private void Start()
	{
		m_SpriteName = sprite.spriteName;

		UILocalize localize = label.GetComponent<UILocalize>();
		if (localize != null)
		{
			m_LabelKey = localize.key;
		}

		m_IsFree = false;
	}
	
	protected override void OnClick() 
	{
		base.OnClick();
		SendMessageUpwards("Purchase");
	}

	public override void SetClickable(bool clickable)
	{
		base.SetClickable(clickable);

		if (label)
		{
			label.color = clickable ? m_EnabledColor : m_DisabledColor;
		}
	}

	public void SetFree(bool isFree)
	{
		// Calls with an unchanged state are skipped, so the label is localized again only on a
		// change.
		if (isFree != m_IsFree)
		{
			sprite.spriteName = (isFree) ? "ShopGreenButton" : m_SpriteName;
			label.text = (isFree) ? Localization.TryGet("MenuUI_Free") : Localization.TryGet(m_LabelKey);
			m_IsFree = isFree;
		}
	}
}
