using UnityEngine;

/// <summary>
/// Button that swaps menus: a click hides m_CurrentMenu and shows m_NextMenu.
/// </summary>
public class UIButtonActivateMenu : UIButton
{
	public UIWidgetCollection m_CurrentMenu;
	public UIWidgetCollection m_NextMenu;
	
	protected override void OnClick()
	{
		base.OnClick();
		Activate(m_CurrentMenu, m_NextMenu);
	}
	
	/// <summary>
	/// Either side may be missing: then the button only hides or only shows.
	/// </summary>
	protected void Activate(UIWidgetCollection from, UIWidgetCollection to)
	{
		if (from)
		{
			from.HideUI();
		}
		if (to)
		{
			to.ShowUI();
		}
	}
}
