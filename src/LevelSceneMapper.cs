using System.IO;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelSceneMapper : MonoBehaviour {


	public string m_ConfigFile;
	public bool m_UnlockAll;

	/// <summary>
	/// Fills the shared list only once per run, so returning to this scene keeps progress; disables
	/// itself afterwards.
	/// </summary>
	void Start () {

		if(App.instance.levels.Count == 0) {

			foreach (Levels.Scene level in ParseLevelNames(m_ConfigFile)) {
				App.instance.levels.Add(level);
			}
			
			// Otherwise only the first level starts Unlocked; an empty config makes that indexing
			// throw.
			if (m_UnlockAll) {
				foreach (Levels.Scene level in App.instance.levels) {
					level.progress = Levels.Progress.Unlocked;
				}
			} else {
				// enable the first level
				App.instance.levels[0].progress = Levels.Progress.Unlocked;
			}
		}

		enabled = false;
	}

	// StringReader fixes some deployment issues but I really don't know why.
	public static IList<Levels.Scene> ParseLevelNames(List<string> lines) {
		
		// Scenes before any AREA line fall into "Default".
		string currentArea = "Default";
		IList<Levels.Scene> levels = new List<Levels.Scene>();
		foreach( string line in lines ) {
			// Only lines of nothing but spaces count as empty.
			if (line.Replace(" ", string.Empty).Length == 0 ) {
				// Skip empty lines
				continue;
			}

			// '#' must be the first character; an indented comment becomes a scene.
			if ( line[0] == '#' ) { 
				// Skip comments
				continue; 
			}

			// AREA:[Area Name]
			// 	[Scene Name:[Lable]
			// 	[Scene Name:[Lable]
			// 	[Scene Name:[Lable]
			// 
			// AREA:[Area Name]
			// 	[Scene Name:[Lable]
			// 	[Scene Name:[Lable]
			// 	[Scene Name:[Lable]

			string[] strings = line.Split(':');
			// AREA matches case-insensitively and sets the area of every following scene.
			if (strings[0].ToUpper() == "AREA") {
				currentArea = strings[1];
				continue;
			}
			// "Level1:Intro" gives scene Level1 labelled Intro; "Level1" alone reuses the scene
			// name. Text after a second colon is dropped.
			levels.Add( new Levels.Scene(currentArea, strings[0], strings.Length >= 2 ? strings[1] : strings[0] ) );
		}

		return levels;
	}		
	
	public static IList<Levels.Scene> ParseLevelNames(string filename) {
		// A missing resource or an AREA line without a colon throws here, and the whole file
		// yields an empty list.
		try {
			// 2.3 Android platform doesn't like TextReader.
			TextAsset asset = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
			var lines = new List<string>();

			using (var reader = new StringReader(asset.text)) {    
				string line; 
				while ((line = reader.ReadLine()) != null) {  
					lines.Add(line);
				}
			}
			return ParseLevelNames(lines);
		} catch (System.Exception e) {
			Debug.LogWarning(string.Format("The file '{0}' could not be read.", filename));
			Debug.LogWarning(e.Message);
		}
		return new List<Levels.Scene>();		
	}	
}
