/*
 * Returns to the page UIMenuPage.GetLast reports, after base click handling.
 */
using UnityEngine;

public class UIButtonLastMenu : UIButton 
{
	protected override void OnClick() 
	{
		base.OnClick();
		
		UIMenuPage.GetLast().ShowUI();
	}
}
