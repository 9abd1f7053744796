/*
 * While g_ShowLevelName is set, the label shows the current level's area and name in upper case,
 * or the loaded scene name when there is no level.
 */
using UnityEngine;

public class UIDebug : MonoBehaviour 
{
	public static bool g_ShowLevelName = true;

	void Start()
	{
		GetComponent<UILabel>().enabled = g_ShowLevelName;
		if (g_ShowLevelName)
		{
			string levelName = FBGameManager.loadedSceneName;
			FBGameManager.Level level = FBGameManager.instance.currentLevel;
			if (level != null)
			{
				levelName = level.area + " " + level.displayName;
			}
			GetComponent<UILabel>().text = levelName.ToUpper();
		}
	}
}
