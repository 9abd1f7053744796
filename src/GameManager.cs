/*
 * Singleton that tracks the level list, the current level index, per-scene reward counts and the
 * current Reward. LoadLevel resets the reward, the event handlers and the intro flag before asking
 * Unity to load the scene. LevelCompleted unlocks the following level, and AddReward with a token
 * marks the current level Rewarded. Counts in m_LevelRewards are keyed by Unity's loaded level
 * index, not by the index into levels.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class GameManager
{
	public enum LevelProgress
	{
		Locked   = 0,
		Unlocked = 1,
		Rewarded = 2
	};

	private static GameManager m_Instance = null;
	private int m_Level;
	private string m_MenuSceneName;
	private Dictionary<int, int> m_LevelRewards;
	private Reward m_CurrentReward;

	public int menuStateID;
	public Events events;

	/// <summary>
	/// Only the first instance registers itself and creates the reward dictionary, the events and
	/// the level list; any later one just logs an error.
	/// </summary>
	public GameManager()
	{
		if (m_Instance == null) {
			m_Instance     = this;
			m_LevelRewards = new Dictionary<int, int>();
			events         = new Events();
			levels         = new List<Level>();
		} else {
			Debug.LogError("GameManager already exists!");
		}

		shootInPlayPhase = false;
		skipIntro        = false;
		m_MenuSceneName  = "MainMenu";
		menuStateID      = 0;
	}

	public static GameManager instance {
		get {	
			if (m_Instance == null )
			{
				// The constructor stores itself in m_Instance, so this assignment stores that same
				// object.
				m_Instance = new GameManager();
			}
			return m_Instance;
		}
	}

	public bool shootInPlayPhase { get; set; }

	public IList<Level> levels { get; set; }

	public bool skipIntro { get; set; }

	public class Level {
		public LevelProgress progress;
		public string        sceneName;
		public string        displayName;
		public string        area;
		public Reward.Token	 reward;

		public Level(string area, string sceneName, string displayName) {
			progress   	= LevelProgress.Locked;
			reward 		= new Reward.Token(string.Empty, string.Empty);
			this.sceneName   = sceneName;
			this.displayName = displayName;
			this.area        = area;
		}
	}

	public Level currentLevel {
		get {
			// With no levels configured, a throwaway Level for the loaded scene is returned
			// instead of indexing the empty list.
			if (levels.Count() == 0) {
				return new Level("Area51", Application.loadedLevelName, Application.loadedLevelName);
			}
			return levels[m_Level];
		}
	}

	public Reward currentReward {
		// A placeholder Reward object is created on first read when none has been set.
		get { if (m_CurrentReward == null) m_CurrentReward = MakeNullReward(); return m_CurrentReward; }
		set { m_CurrentReward = value; }
	}

	~GameManager() {
		// A dropped second manager leaves the current one in place.
		if (m_Instance == this) m_Instance = null;
	}

	public void OnLevelWasLoaded(int level) {
		// Restarts the reward count of the given level at zero.
		m_LevelRewards[level] = 0;
	}

	public int GetRewards() {
		int rewards = 0;
		// TryGetValue writes 0 when the scene has no entry, so an unknown scene reports zero.
		m_LevelRewards.TryGetValue(Application.loadedLevel, out rewards);
		return rewards;
	}

	public void SetRewards(int rewards) {
		m_LevelRewards[Application.loadedLevel] = rewards;
	}

	/// <summary>
	/// Counts one reward for the loaded scene, starting at 1 when it has no entry.
	/// </summary>
	public void AddReward() {
		if (m_LevelRewards.ContainsKey(Application.loadedLevel)) {
			m_LevelRewards[Application.loadedLevel] += 1;
		} else {
			m_LevelRewards[Application.loadedLevel] = 1;
		}
	}

	public void AddReward(Reward.Token reward) {
		// Ignored when no levels are configured.
		if (levels.Count == 0) return;
		levels[m_Level].reward   = reward;
		levels[m_Level].progress = LevelProgress.Rewarded;
	} 

	public string GetRewardName(int level) {
		return levels[level].reward.name;
	}

	public void LevelCompleted()
    {
    	if (levels.Count == 0) return;

    	// Unlocks the next level only if it is Locked, so a Rewarded level keeps its state;
    	// completing the last level changes nothing.
    	if ((m_Level + 1) < levels.Count &&
            levels[m_Level + 1].progress == LevelProgress.Locked) {
            levels[m_Level + 1].progress = LevelProgress.Unlocked;
        }
    }
	
	public void LoadNextLevel() {
		LoadLevel(m_Level + 1);
	}	

	/// <summary>
	/// Reloads the loaded scene without changing m_Level or the current reward.
	/// </summary>
	public void ReloadLevel() {
		events.ResetEventHandlers();
		Application.LoadLevel(Application.loadedLevel);
	}

	public void LoadMenu(string name) {
		Application.LoadLevel(m_MenuSceneName);
	}

	public void LoadLevel(Level level) {
		// IndexOf gives -1 for a level not in the list, and LoadLevel(int) rejects that with a
		// warning.
		LoadLevel(levels.ToList().IndexOf(level));
	}

	public void LoadLevel(int level) {
		if (level < 0 || level >= levels.Count) {
			Debug.LogWarning("Attemting to load a level that does not exist.");
			return;
		}
		// State is cleared first, then m_Level is recorded, so currentLevel matches the scene
		// being loaded.
		currentReward = MakeNullReward();
		events.ResetEventHandlers();
		skipIntro = false;
		m_Level   = level;
		Application.LoadLevel(levels[level].sceneName);
	}

	private Reward MakeNullReward() {
		// AddComponent runs Reward.Awake, which also registers the new component as currentReward.
		GameObject go = new GameObject("Reward");
		return go.AddComponent("Reward") as Reward;
	}
}
