/*
 * Fills the level list from the text field only when the list is empty, unlocking the first level,
 * and then disables itself.
 */
using UnityEngine;

[System.Serializable]
public class LevelMenu : MonoBehaviour
{
	[SerializeField]
	public	string	text;

	public	int		m_Columns;
	public	int		m_Rows;

	public	GameObject  templateButton;

	void Start()
	{
		if (FBGameManager.instance.levels.Count == 0)
		{
			ParseLevelNames();
			FBGameManager.instance.levels[0].progress = FBGameManager.LevelProgress.Unlocked;
		}

		enabled = false;
	}

	/// <summary>
	/// Each line loses all spaces, and blank lines and '#' lines are skipped. "AREA:x" sets the
	/// area for the lines that follow, starting from "Park". Any other line adds a level from its
	/// first field and its second, or the first again. For example, "lvl3 : Corner Kick" gives
	/// "lvl3" and "CornerKick".
	/// </summary>
	public void ParseLevelNames()
	{
		string[] lines = text.Split('\n');
		
		string area    = "Park";
		
		foreach (string rawLine in lines)
		{
			string line = rawLine;
			line = line.Replace(" ", string.Empty);
			
			if (line.Length == 0) continue;
			
			if (line[0]=='#') continue;
			
			string[] entries = line.Split(':');
			
			if (entries[0].ToUpper() == "AREA")
			{
				area = entries[1];
				continue;
			}
			
			FBGameManager.instance.levels.Add
			(
				new FBGameManager.Level
				(
					area,
					entries[0],
					entries.Length >= 2 ? entries[1] : entries[0],
					100,
					string.Empty
				)
			);
		}
		
		return;
	}
}
