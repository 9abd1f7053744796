/*
 * Returns to the area menu page named by m_Area.
 */
using UnityEngine;

public class UIButtonLevelSelectBack : UIButton 
{
	public string m_Area;
	
	protected override void OnClick() 
	{
		base.OnClick();
		
		UIMenuPage.GetAreaMenuPage(m_Area).ShowUI();
	}
}
