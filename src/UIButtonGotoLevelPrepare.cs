using UnityEngine;

/// <summary>
/// This button transitions to the mode select screen.
/// </summary>
public class UIButtonGotoLevelPrepare : MonoBehaviour 
{
	void OnClick()
	{
		// Always opens Level Prepare, with flags the reverse of UIButtonGotoMenu.
		FBGameManager.instance.LoadMenu("Level Prepare", false, true);
	}
}
