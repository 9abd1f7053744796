using UnityEngine;

public class UIButtonGotoMenu : MonoBehaviour {
	
	// The Menu to transition to.
	public string m_Menu;
	
	void OnClick()
	{
		// Opens m_Menu with flags true, false, the reverse of UIButtonGotoLevelPrepare.
		FBGameManager.instance.LoadMenu(m_Menu, true, false);
	}
}
