/*
 * Ordered list of scenes with a current index. Load checks the index, records it and has Unity
 * load that scene. Completed unlocks the next scene, and current falls back to a placeholder for
 * the loaded scene when the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Levels
{
	public enum Progress
	{
		Locked   = 0,
		Unlocked = 1,
		Rewarded = 2
	};

	public class Scene {
		public Progress		 	progress;
		public string		 	sceneName;
		public string		 	displayName;
		public string		 	area;
		public Reward.Token		reward;

		public Scene(string area, string sceneName, string displayName) {
			progress   	= Progress.Locked;
			reward 		= new Reward.Token(string.Empty, string.Empty);
			this.sceneName   = sceneName;
			this.displayName = displayName;
			this.area        = area;
		}
	}

	public Scene current {
		get {
			if ( list.Count() == 0 ) {
				return new Scene("Area51", Application.loadedLevelName, Application.loadedLevelName);
			}
			return list[m_CurrentLevel];
		}
	}

	private int m_CurrentLevel;
	public IList<Scene> list;

	public Levels()
	{
		list = new List<Scene>();
	}

	public void Completed() {
		// Nothing to unlock when the list is empty or the current scene is the last one.
		if ( list.Count == 0 || (m_CurrentLevel + 1) >= list.Count ) {
			return;
		}
		if (list[m_CurrentLevel + 1].progress == Progress.Locked) {
			list[m_CurrentLevel + 1].progress = Progress.Unlocked;
		}
	}

	public void Load(int index) {
		if (index < 0 || index >= list.Count) {
			Debug.LogWarning("Attemting to load a level that does not exist.");
			return;
		}
		// The index is recorded before loading so that current and LoadNext follow the new scene.
		m_CurrentLevel = index;
		Application.LoadLevel(list[index].sceneName); 
	}

	public void Load(Scene level) {
		// A scene not in the list maps to -1, which Load(int) rejects with a warning.
		Load(list.ToList().IndexOf(level));
	}

	public void LoadNext() {
		Load( m_CurrentLevel + 1 );
	}		

	public void GotoMainMenu() {
		Application.LoadLevel("MainMenu");
	}
}
