using UnityEngine;

public class UIButtonLoadScene : MonoBehaviour {
	
	// The name of the level to load.
	public string levelName;
	
	void OnClick()
	{
		// An empty or null name makes the click do nothing.
		if (!string.IsNullOrEmpty(levelName))
		{
			Load ();
		}
	}
	
	/// <summary>
	/// Virtual so subclasses can change how the scene is loaded.
	/// </summary>
	protected virtual void Load()
	{
		FBGameManager.LoadScene(levelName, false);
	}
}
