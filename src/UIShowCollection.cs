/*
 * Exposes SetUIRender(true) and SetUIRender(false) as parameterless methods for this collection.
 */
using UnityEngine;

public class UIShowCollection : UIWidgetCollection {
	
	public void ShowThisOnly()
	{
		SetUIRender(true);
	}
	
	public void HideThisOnly()
	{
		SetUIRender(false);
	}
}
