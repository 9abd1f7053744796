/*
 * On click, shows the named menu page in place while a menu scene is loaded, otherwise asks the
 * game manager to load the menu at that page.
 */
using UnityEngine;

public class ButtonLoadMenu : MonoBehaviour {

	public string m_MenuPage = "Level Prepare";

	void OnClick () {
		if (FBGameManager.loadedSceneName.Contains ("Menu")) {
			UIMenuPage menuPage = UIMenuPage.Get (m_MenuPage);
			menuPage.ShowUI ();
		} else {
			FBGameManager.instance.LoadMenu(m_MenuPage);
		}
	}
}
