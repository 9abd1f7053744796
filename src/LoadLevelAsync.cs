using UnityEngine;

/// <summary>
/// Level button of the level select: it makes its level the current one and loads its scene in the
/// background.
/// </summary>
public class LoadLevelAsync : UIButtonLoadScene
{
	protected override void Load()
	{
		FBGameManager.instance.ForceLastLevel(levelName);
		FBGameManager.LoadScene(levelName, true);
	}
}
