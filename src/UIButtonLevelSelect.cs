/*
 * Opens the level menu page for the current level's scene, when one exists.
 */
using UnityEngine;

public class UIButtonLevelSelect : UIButton 
{
	protected override void OnClick() 
	{
		base.OnClick();
		
		UIMenuPage menuPage = UIMenuPage.GetLevelMenuPage(FBGameManager.instance.currentLevel.sceneName);
		if (menuPage != null)
		{
			menuPage.ShowUI();
		}
	}
}
