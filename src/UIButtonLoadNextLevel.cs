/*
 * Loads the next level through the game manager on click.
 */
using UnityEngine;

public class UIButtonLoadNextLevel : UIButton 
{
	protected override void OnClick() 
	{
		base.OnClick();
		
		FBGameManager.instance.LoadNextLevel();
	}
}
