using UnityEngine;

/// <summary>
/// Level button of the level select: it makes its level the current one and starts it as Level Prepare's play
/// button starts the current level.
/// </summary>
public class LoadLevelAsync : UIButtonLoadLastLevel
{
	public string levelName;

	protected override void OnClick()
	{
		FBGameManager.instance.ForceLastLevel(levelName);
		base.OnClick();
	}
}
