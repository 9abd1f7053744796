/*
 * Holds one shared game state object that tracks the ordered level list, per-level progress, coin
 * and fame credit, owned upgrades, shown tutorials and unlocked upgrades, and writes most of it to
 * PlayerPrefs as it changes. Construction loads the level list from a JSON resource, restores
 * saved credit, costumes and upgrades, and unlocks the first level. Level loads go through
 * LoadLevel or LoadScene, which record the level index and scene name. OnLevelWasLoaded snapshots
 * upgrade uses so they can be rolled back, and OnExitLevel runs upgrade end hooks only when
 * leaving the level LevelCompleted marked. Credit changes are saved with an MD5 digest file that
 * CheckMd5 later compares, resetting credit, energy and inventory on a mismatch.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

public class FBGameManager
{
	/// <summary>
	/// Number of goal credit tiers above zero; ShotAccuracyToTier scales accuracy by it, so
	/// accuracy from 0 to 1 gives tiers 0 to 3, matching the four columns of each Level credit row.
	/// </summary>
	private const int CREDIT_TIERS = 3;

	/// <summary>
	/// Index of the level LevelCompleted last marked, or -1 before any; OnExitLevel runs upgrade
	/// end hooks only while it equals m_Level, and ResetProgress sets it back to -1.
	/// </summary>
	private int m_LastLevelCompleted = -1;

	private static FBGameManager m_Instance;
	/// <summary>
	/// Indexed by CreditType: slot 0 holds coins and slot 1 holds fame.
	/// </summary>
	private int[] m_Credit;
	/// <summary>
	/// List position of the current level, and also the key the reward-count methods use in
	/// m_LevelRewards.
	/// </summary>
	private int m_Level;
	private string m_MenuSceneName;
	/// <summary>
	/// Reward counts per level number, kept in memory only; OnLevelWasLoaded zeroes the entry for
	/// the level just loaded.
	/// </summary>
	private Dictionary<int,int> m_LevelRewards;
	private FBReward m_CurrentReward;

	private HashSet<string> m_TutorialsShown; 
	private HashSet<string> m_UnlockedUpgrades;
	/// <summary>
	/// Uses each owned upgrade had when the level started, with UndoMove left out;
	/// RestoreUpgradesToStart adds back anything spent since, and SetUpgradesUsed empties it so
	/// spent uses stay spent.
	/// </summary>
	private Dictionary<UpgradeFactory.UpgradeType, int> m_UpgradesAtStart;

	public int menuStateID;
	public GameEvents events;
	public List<Upgrade> upgrades;

	/// <summary>
	/// Last scene name passed to LoadScene; OnExitLevel skips upgrade end hooks while it is the
	/// main menu scene.
	/// </summary>
	private static string m_LoadedSceneName = String.Empty;

	public event Action<CreditType> onCreditChange;
	/// <summary>
	/// The empty default handlers let these events be raised without a null check; onCreditChange
	/// and onProceedNextLevel have none and are checked before they are raised.
	/// </summary>
	public event Action onReloadLevel = () => { };
	public event Action onLevelComplete = () => { };
	public event Action<int> onLevelLoaded = (a) => { };
	public event Action onExitLevel = () => { };

	/// <summary>
	/// A handler that sets nextLevel to a menu page name takes over ProceedToNextLevel; an empty
	/// value leaves the normal flow.
	/// </summary>
	public delegate void OnProceedNextLevel(out string nextLevel);
	public event OnProceedNextLevel onProceedNextLevel;

	public static FBGameManager instance
	{
		get
		{
			// Creates the object on first access; the constructor also assigns m_Instance, so
			// either route leaves one shared object.
			if (m_Instance == null) {
				m_Instance = new FBGameManager();
			}
			return m_Instance;
		}
	}

	public int credit
	{
		get { return m_Credit[(int)CreditType.Coins]; }
	}

	public int fame
	{
		get { return m_Credit[(int)CreditType.Fame]; }
	}

	public bool shootInPlayPhase { get; set; }

	public IList<Level> levels { get; set; }

	public bool skipIntro { get; set; }

	public Level currentLevel
	{
		get {
			// With no levels loaded, a single level for the scene now open is added so m_Level
			// always has an entry; it gets the default index 100, which areaIndex maps to area 0.
			if (levels.Count() == 0) {
				levels.Add(new Level("Area51", Application.loadedLevelName, Application.loadedLevelName));
				m_Level = 0;
			}
			return levels [m_Level];
		}
	}

	public Level nextLevel
	{
		// Null when the current level is the last one in the list.
		get { return m_Level + 1 < levels.Count ? levels [m_Level + 1] : null; }
	}

	public Level lastCompletedLevel
	{
		// Null until LevelCompleted has run since start or since the last ResetProgress.
		get { return m_LastLevelCompleted >= 0 ? levels [m_LastLevelCompleted] : null; }
	}

	public FBReward currentReward {
		get { return m_CurrentReward; }
		set { m_CurrentReward = value; }
	}

	public int currentLevelIndex {
		get { return m_Level; }
	}

	/// <summary>
	/// Get the area player is currently in..
	/// Note that when area is locked still the same, player is on a previous area!
	/// 
	/// Converts level index to area. Used to find correct number of GOAL credits
	/// </summary>
	public int currentArea {
		get {
			// MaxProgress returns a level's index field, not a list position, so index n is read
			// at list position n - 1; if the last unlocked level has index 12, levels[11] gives
			// the area, and a value past the list gives area 0.
			int max = MaxProgress() - 1;
			if (max < levels.Count) {
				return levels [max].areaIndex;
			}
			return 0;
		}
	}

	public static string loadedSceneName
	{
		get { return m_LoadedSceneName; }
		set { m_LoadedSceneName = value; }
	}

	public static void LoadScene(string sceneName, bool async = false)
	{
		// The scene name is recorded straight away, also for an async load that has not finished
		// yet.
		if (async) {
			Application.LoadLevelAsync (sceneName);
		} else {
			Application.LoadLevel (sceneName);
		}
		loadedSceneName = sceneName;
	}

	public FBGameManager()
	{
		// Only the first instance sets up and loads state; a later one logs an error but still
		// sets the simple flags below.
		if (m_Instance == null) {
			m_Instance = this;
			m_Credit = new int[2];
			m_LevelRewards = new Dictionary<int, int>();
			events = new GameEvents();
			levels = new List<Level>();
			upgrades = new List<Upgrade> ();
			m_TutorialsShown = new HashSet<string>();
			m_UnlockedUpgrades = new HashSet<string>();
			m_UpgradesAtStart = new Dictionary<UpgradeFactory.UpgradeType, int>();

			// Levels must exist before Load runs, because Load can rebuild fame from each level's
			// saved reward credit.
			LoadLevels();
			Load();

			// The first level is set Unlocked on every start, and this setter also writes it to
			// PlayerPrefs.
			levels [0].progress = LevelProgress.Unlocked;

			if (PlayerPrefs.HasKey ("Upgrades")) {
				// Save writes owned upgrade type names joined by '-', so each nonempty piece is
				// parsed back into an enum value, and Enum.Parse throws on a name it does not
				// know.
				string ups = PlayerPrefs.GetString ("Upgrades");
				foreach (var u in ups.Split(new char[]{'-'})) {
					if (!string.IsNullOrEmpty (u)) {
						UpgradeFactory.UpgradeType type = (UpgradeFactory.UpgradeType)Enum.Parse (typeof(UpgradeFactory.UpgradeType), u);

						//if Player Texture, no need to load as this already done in UpgradePlayerTexture
						if (Array.Exists (UpgradePlayerTexture.upgradeTypes, textureType=> textureType == type)) {
							// Costume types are skipped here because Load has already added them
							// from their own per-type keys.
							continue;
						}

						UpgradeFactory.Add (type);
						Upgrade up = UpgradeFactory.GetUpgrade (type);
						if (up != null) {
							up.Load ();	//may be needed to setup style choice
						}
					}
				}
			}

		} else {
			Debug.LogError ("FBGameManager already exists!");
		}

		shootInPlayPhase = false;
		skipIntro = false;

		m_MenuSceneName = "MainMenu2";

		menuStateID = 0;
	}

	~FBGameManager()
	{
		// Clears the shared reference when this object is finalised, so the next access to
		// instance builds a new one.
		m_Instance = null;
	}

	private void RestoreUpgradesToStart()
	{
		foreach (KeyValuePair<UpgradeFactory.UpgradeType, int> uses in m_UpgradesAtStart) {
			// The local holds the uses still left; restore is the number spent since the snapshot,
			// e.g. started with 3 and 1 left, so 2 are added back. Nothing is taken away when more
			// are left than at the start.
			int used = UpgradeFactory.UsesLeft (uses.Key);
			int restore = uses.Value - used;

			if (restore > 0) {
				UpgradeFactory.Add (uses.Key, restore);
			}
		}
	}

	private void StoreUpgradesAtStart()
	{
		m_UpgradesAtStart.Clear ();
		foreach (Upgrade up in upgrades) {
			// UndoMove uses are never recorded, so they are never given back. Dictionary.Add
			// throws on a repeated key, so the list must hold each type only once.
			if (up.upgradeType != UpgradeFactory.UpgradeType.UndoMove) {
				m_UpgradesAtStart.Add (up.upgradeType, up.uses);
			}
		}
	}

	public void SetUpgradesUsed()
	{
		// Empties the snapshot so a later RestoreUpgradesToStart gives nothing back and the uses
		// spent so far stay spent.
		m_UpgradesAtStart.Clear ();
	}

	public void OnLevelWasLoaded (int level)
	{
		// Setup level rewards tracking
		m_LevelRewards[level] = 0;
		// Order matters: uses spent in a level left early are restored first, spent upgrades are
		// dropped next, and only then is the new snapshot taken, so it matches the list the level
		// starts with.
		RestoreUpgradesToStart ();
		// A level left without the end hooks (replay, menu, failure) may still hold a spent upgrade.
		upgrades.FindAll (u => u.uses == 0).ForEach (RemoveUpgrade);
		StoreUpgradesAtStart ();

		// Each remaining upgrade gets its start hook before onLevelLoaded listeners are told.
		foreach (var upgrade in upgrades) {
			upgrade.OnLevelStart ();
		}
		onLevelLoaded (level);
	}

	public int GetRewards()
	{
		int rewards = 0;
		// TryGetValue leaves rewards at 0 when the current level has no entry.
		m_LevelRewards.TryGetValue(m_Level, out rewards);
		return rewards;
	}

	public void SetRewards(int rewards)
	{
		m_LevelRewards [m_Level] = rewards;
	}

	public void AddReward()
	{
		if (m_LevelRewards.ContainsKey(m_Level)) {
			m_LevelRewards [m_Level] += 1;
		} else {
			m_LevelRewards[m_Level] = 1;
		}
	}

	public void AddReward(FBReward.Token reward)
	{
		// Does nothing while no levels are loaded; otherwise it stores the token and marks the
		// level Rewarded, which also counts as not locked.
		if (levels.Count != 0) {
			levels [m_Level].reward = reward;
			levels [m_Level].progress = LevelProgress.Rewarded;
		}
	}

	public string GetRewardName(int level)
	{
		// level is a list position; the reward token starts with empty strings, so the name is
		// empty before any AddReward.
		return levels [level].reward.name;
	}

	public int ShotAccuracyToTier (float accuracy)
	{
		// Rounds up, so any accuracy past a tier boundary counts for the next tier: 0.5 gives
		// ceil(1.5) = 2, 0.34 gives ceil(1.02) = 2, and 0 gives tier 0.
		return Mathf.CeilToInt (CREDIT_TIERS * accuracy);
	}

	public void CreditFromGoal(float accuracy)
	{
		int tier = ShotAccuracyToTier (accuracy);
		// Pays only the gap between the best tier already paid and the new one: an area 1 level
		// paid at tier 1 (100) that reaches tier 3 (400) adds 300 coins and stores tier 3, while
		// an equal or lower tier pays nothing.
		int additional = tier - currentLevel.goalCreditTier;
		if (additional > 0) {
			int paidCredit = currentLevel.CreditFromTier (currentLevel.goalCreditTier);
			int tierCredit = currentLevel.CreditFromTier (tier);
			AddCredit (tierCredit - paidCredit, CreditType.Coins);

			currentLevel.goalCreditTier = tier;
		}
	}

	public void CreditFromReward()
	{
		// Fame is paid once per level, and a nonzero rewardCredit marks it as paid; the amount
		// comes from the area's fame table, e.g. 20 for area 2.
		if (currentLevel.rewardCredit == 0) {
			int newCredit = currentLevel.RewardForLevel ();
			currentLevel.rewardCredit = newCredit;
			AddCredit (newCredit, CreditType.Fame);
		}
	}

	public int GetCredit(CreditType type)
	{
		return m_Credit[(int)type];
	}

	public void ResetCredit()
	{
		// Starting balance is 0 coins and 100 fame; both are saved before the digest is refreshed,
		// so CheckMd5 agrees with them.
		m_Credit [(int)CreditType.Coins] = 0;
		m_Credit [(int)CreditType.Fame] = 100;
		Save ();
		instance.SaveMd5 ();
	}

	public void AddCredit(int newCredit, CreditType type)
	{
		// Saving comes before the digest because GetMD5Check reads the values stored in
		// PlayerPrefs, not m_Credit.
		m_Credit[(int)type] += newCredit;
		Save ();
		instance.SaveMd5 ();
		if (onCreditChange != null) {
			onCreditChange (type);
		}
	}

	public void ReduceCredit(int itemCost, CreditType type)
	{
		AddCredit (-itemCost, type);
	}

	public void LevelCompleted()
	{
		if (levels.Count == 0) {
			return;
		}

		// Only a Locked next level changes, so a Rewarded one keeps its state.
		if ((m_Level + 1) < levels.Count && levels [m_Level + 1].locked) {
			levels [m_Level + 1].progress = LevelProgress.Unlocked;
		}

		// Marks this level so that leaving it runs the upgrade end hooks in OnExitLevel.
		m_LastLevelCompleted = m_Level;
		onLevelComplete ();
	}

	public void LoadNextLevel()
	{
		// Replays the current level when the next one is still locked, or after the last level.
		if (nextLevel != null && !nextLevel.locked) {
			LoadLevel (m_Level + 1);
			return;
		}

		LoadLevel (m_Level);
	}

	public void LoadLastLevel()
	{
		// Reloads the current level through LoadLevel, so the exit hooks run before the scene
		// loads.
		LoadLevel (m_Level);
	}

	public void ReloadLevel()
	{
		// Unlike LoadLevel, this path does not call OnExitLevel, so upgrade end hooks do not run
		// on a reload.
		onReloadLevel ();
		events.ResetEventHandlers ();
		LoadScene (levels [m_Level].sceneName, true);
	}

	public void LoadMenu(string menuPage = "", bool exitingLevel = true, bool restoreUpgrades = false)
	{
		// When the caller asks, uses spent in the level being left are given back before leaving.
		if (restoreUpgrades) {
			RestoreUpgradesToStart ();
		}

		// Callers that have already run OnExitLevel pass false so the end hooks do not run twice.
		if (exitingLevel) {
			OnExitLevel ();
		}

		if (!string.IsNullOrEmpty (menuPage)) {
			// The requested page is stored for the menu scene to open.
			UIMenuPage.lastActive = menuPage;
		}

		LoadScene (m_MenuSceneName);
	}

	public void LoadLevel(Level level)
	{
		// IndexOf returns -1 for a level not in the list, and LoadLevel turns that away with a
		// warning.
		LoadLevel (levels.ToList ().IndexOf (level));
	}

	public void LoadLevel(int level)
	{
		if (level < 0 || level >= levels.Count) {
			Debug.LogWarning ("Attemting to load a level that does not exist.");
			return;
		}

		// Exit hooks run before m_Level changes, because OnExitLevel compares the level being left
		// with m_LastLevelCompleted.
		OnExitLevel ();
		events.ResetEventHandlers ();
		skipIntro = false;
		m_Level = level;
		LoadScene (levels [level].sceneName);
	}

	public void LevelLoaded(string sceneName)
	{
		Debug.Log ("Level loaded: " + sceneName);
		m_Level = LevelIndex(sceneName);

		events.ResetEventHandlers ();
		skipIntro = false;
	}

	/// <summary>
	/// Force current level for progress unlock, used by levels selector since screen is actually menu screen
	/// </summary>
	/// <param name="sceneName">The level's scene name.</param>
	public void ForceLastLevel(string sceneName)
	{
		m_Level = LevelIndex(sceneName);
	}

	public int LevelIndex(string sceneName)
	{
		// First throws InvalidOperationException when no level has that scene name; when two share
		// one, the earlier in the list wins.
		var level = levels.Where (lvl => lvl.sceneName == sceneName).First();
		return levels.IndexOf (level);
	}

	public static IList<Level> LoadFromJson(string filename)
	{
		string json = string.Empty;
		try {
			// The file comes from a Resources folder as a TextAsset; a missing asset fails at the
			// text access, which is logged and leaves json empty.
			object file = Resources.Load(filename, typeof(TextAsset));
			TextAsset fileAsText = (TextAsset)file;

			using (StringReader reader = new StringReader (fileAsText.text)) {
				string line;
				while ((line = reader.ReadLine()) != null) {
					// Lines are joined with their line breaks dropped.
					json += line;
				}
			}

		}
		catch (Exception e) {
			Debug.LogWarning (string.Format ("The file '{0}' could not be read.", filename));
			Debug.LogWarning (e.Message);
		}

		IList<Level> theLevels = Json.ToObjectWithConstructor<Level>(json);
		return theLevels;
	}

	/// <summary>
	/// Each value equals the matching GameFlow.State value, so the two enums can be cast into each
	/// other.
	/// </summary>
	public enum GameFlowState { Loading = (int)GameFlow.State.LoadLevel, Prepare = (int)GameFlow.State.Intro, Play = (int)GameFlow.State.Record, Result = (int)GameFlow.State.Result }
	public enum CreditType
	{
		Coins,
		Fame
	}

	public void GotoMenuFromResult()
	{
		Save ();
		// The end hooks run for the level just completed, before the counter moves on.
		OnExitLevel ();
		m_Level++;
		// exitingLevel is false because OnExitLevel already ran above, so the end hooks do not run
		// twice.
		LoadMenu(String.Empty, false);
	}

	public void ProceedToNextLevel()
	{
		Save ();

		// With no handler, or when it leaves the name empty, flow goes on below: a pending area
		// unlock animation opens the area select page, otherwise LoadNextLevel loads the next
		// level or replays this one.
		if (onProceedNextLevel != null) {
			string toScene = string.Empty;
			onProceedNextLevel (out toScene);
			if (!string.IsNullOrEmpty (toScene)) {
				// The handler's non-empty scene name is used as the menu page to open, and the
				// level moves on once the end hooks have run for the level just completed.
				OnExitLevel ();
				m_Level += 1;
				LoadMenu(toScene, false);
				return;
			}
		}

		if (UIAreaUnlockAnim.doUnlock) {
			// This call keeps the default exitingLevel, so the end hooks run before the menu
			// opens.
			LoadMenu("Area Select");
		} else {
			LoadNextLevel();
		}
	}

	public bool IsLastLevelInArea()
	{
		// The first space-separated word of the area is matched as a substring against every
		// level's area; e.g. "Pitch 2" matches every level whose area contains "Pitch", and the
		// current level must be the last of those.
		string[] names = currentLevel.area.Split (new char[]{ ' ' });
		string	area = names [0]; //strip " Page 1"

		return currentLevel == levels.Where (lvl => lvl.area.Contains(area)).Last();
	}

	private void OnExitLevel()
	{
		// Hooks run only while m_Level equals the last completed level, and never while the
		// recorded scene is the main menu.
		if (loadedSceneName != "MainMenu2" && m_LastLevelCompleted == m_Level) {
			// Goes backwards so the loop stays valid when RemoveUpgrade takes a spent upgrade out of
			// the list.
			for (int i = (upgrades.Count - 1); i >= 0; i--) {
				var u = upgrades [i];
				// An upgrade whose OnLevelEnd returns false is removed, which also saves.
				if (!u.OnLevelEnd()) {
					RemoveUpgrade (u);
				}
			}
			onExitLevel ();
		}
	}

	public int MaxProgress()
	{
		// Returns the index field of the last unlocked level in list order, which is the highest
		// because LoadLevels sorts by index; Rewarded levels count as unlocked, and with none
		// unlocked the result is 0.
		var unlocked = levels.Where (lvl => !lvl.locked);
		if (unlocked.Count () > 0) {
			return unlocked.Last ().index;
		}
		return 0;
	}

	public void UnlockArea(string area)
	{
		foreach (var level in levels) {
			// Areas match by substring, and only Locked levels change, so Rewarded ones keep their
			// state.
			if (level.area.Contains (area) && level.locked) {
				level.progress = LevelProgress.Unlocked;
			}
		}
	}

	public bool PreviouslyUnlocked(UpgradeFactory.UpgradeType upgradeType)
	{
		return m_UnlockedUpgrades.Contains (upgradeType.ToString ());
	}

	public bool IsUpgradeUnlocked(UpgradeFactory.UpgradeType upgradeType)
	{
		// An upgrade is unlocked when it was recorded, or when the level that unlocks it has
		// earned goal credit above tier 0 (tier 0 pays 0 in every area); an upgrade that no level
		// unlocks counts as unlocked.
		if (m_UnlockedUpgrades.Contains (upgradeType.ToString ())) {
			return true;
		}

		Level level = LevelThatUnlocks (upgradeType);
		if (level != null) {
			return level.goalCredit > 0;
		}
		return true;
	}

	public void RemoveUpgrade(Upgrade upgrade)
	{
		// The expiry hook runs first, then the upgrade leaves the list, its saved uses key is
		// deleted, and Save rewrites the owned-upgrade list without it.
		upgrade.OnExpired ();
		upgrades.Remove (upgrade);
		PlayerPrefs.DeleteKey (upgrade.MakeKey ("uses"));
		Save ();
	}

	public bool IsAreaLocked(string area)
	{
		// An area is locked when no level whose area contains the name is unlocked, so a name that
		// matches no level also counts as locked.
		return !levels.Where (level => level.area.Contains (area) && !level.locked).Any ();
	}

	public bool HasTutorialShown(string tut)
	{
		return m_TutorialsShown.Contains (tut);
	}

	public void SetTutorialShown(string tut)
	{
		// Saved at once as a '|' joined string that Load reads back through LoadHashSet.
		m_TutorialsShown.Add (tut);
		SaveHashSet ("m_TutorialsShown", m_TutorialsShown);
	}

	private FBReward MakeNullReward()
	{
		GameObject go = new GameObject ("FBReward");
		return go.AddComponent ("FBReward") as FBReward;
	}

	public void UnlockUpgrade(UpgradeFactory.UpgradeType type)
	{
		string name = type.ToString ();
		m_UnlockedUpgrades.Add (name);
		SaveHashSet ("m_UnlockedUpgrades", m_UnlockedUpgrades);
	}

	public Level LevelThatUnlocks(UpgradeFactory.UpgradeType type)
	{
		// The upgrade type is first mapped to the type a level lists as its unlock; the first
		// level in index order that lists it is returned, or null if none does.
		UpgradeFactory.UpgradeType unlockType = UpgradeFactory.GetUnlockType (type);
		Level level = levels.FirstOrDefault (lvl => lvl.unlocksUpgrade == unlockType);
		return level;
	}

	private void Save()
	{
		// Writes coins, fame and the distinct owned upgrade type names joined by '-', the format
		// the constructor parses back.
		PlayerPrefs.SetInt ("Player-Credit", GetCredit (CreditType.Coins));
		PlayerPrefs.SetInt ("Player-Fame", GetCredit (CreditType.Fame));

		var usedInLevel = from u in upgrades
		select u.upgradeType.ToString();

		var distinctUsed = usedInLevel.Distinct ();
		var usedUpgradesStr = distinctUsed.Select(u => u).ToArray();

		PlayerPrefs.SetString("Upgrades", String.Join("-", usedUpgradesStr));

		PlayerPrefs.Save ();		
	}

	private string Md5FilePath()
	{
		// The digest is kept in a file under the persistent data folder, apart from PlayerPrefs.
		return Application.persistentDataPath + "/save.dat";
	}

	public void SaveMd5()
	{
		//at app start (or level select) can catch null then save crash error in MD5 calcs
		if (Inventory.instance != null) {
			// Skipped while no Inventory exists, because GetMD5Check reads purchase state from it.
			string md5 = GetMD5Check ();
			File.WriteAllText (Md5FilePath (), md5);
			PlayerPrefs.Save ();
		}
	}

	public void CheckMd5()
	{
		string path = Md5FilePath ();
		// With no digest file nothing is checked; on a mismatch, energy, inventory and credit are
		// reset, and ResetCredit writes a fresh digest.
		if (File.Exists(path)) {
			string md5 = File.ReadAllText (Md5FilePath ());
			string newMd5 = GetMD5Check ();
			if (!md5.Equals(newMd5)) {
				Debug.LogWarning ("Save file appears to have been tampered with!");
				Energy.ResetToZero();
				Inventory.instance.Reset ();
				ResetCredit ();
			}
		}
	}

	private string GetMD5Check()
	{
		string md5 = string.Empty;

		// The input is the saved coins and the game purchase flag, then fame and energy with its
		// timestamp only when saved, then a marker for each extra purchase, so a change to any of
		// these saved values changes the string that is hashed.
		md5 += PlayerPrefs.GetInt ("Player-Credit").ToString ();
		md5 += Inventory.instance.IsPurchased(Inventory.StoreItem.GamePurchase).ToString();

		if (PlayerPrefs.HasKey ("Player-Fame")) {
			md5 += PlayerPrefs.GetInt ("Player-Fame").ToString ();
		}

		if (PlayerPrefs.HasKey ("Energy")) {
			md5 += PlayerPrefs.GetInt ("Energy").ToString ();
			md5 += PlayerPrefs.GetString ("EnergyTimeStamp");
		}

		if (Inventory.instance.IsPurchased (Inventory.StoreItem.SoccerMoves_CoinMultiplier)) {
			md5 += "CoinMultiplier";
		}

		if (Inventory.instance.IsPurchased (Inventory.StoreItem.SoccerMoves_InfinityDrink)) {
			md5 += "InfinityDrink";
		}

		return Md5Sum (md5);
	}

	private void ConvertRewardsToFame()
	{
		// Used when a save has coins but no fame: fame is rebuilt as 100 plus the current table
		// reward of each level already paid, and each level's stored reward is updated; two paid
		// area 0 levels give 100 + 10 + 10 = 120.
		int newFame = 100;
		foreach (var level in levels) {
			if (level.rewardCredit > 0) {
				int newCredit = level.RewardForLevel ();
				level.rewardCredit = newCredit;
				newFame += newCredit;
			}
		}
		m_Credit [(int)CreditType.Fame] = newFame;
	}

	private void Load()
	{
		// Saved coins decide whether a save exists; without them credit is reset to 0 coins and
		// 100 fame.
		if (PlayerPrefs.HasKey ("Player-Credit")) {
			m_Credit[(int)CreditType.Coins] = PlayerPrefs.GetInt ("Player-Credit");

			if (!PlayerPrefs.HasKey ("Player-Fame")) {
				ConvertRewardsToFame ();
			} else {
				m_Credit [(int)CreditType.Fame] = PlayerPrefs.GetInt ("Player-Fame");
			}
		} else {
			ResetCredit();
		}

		foreach (var t in UpgradePlayerTexture.upgradeTypes) {
			// Each costume type is owned when its own key holds 1, and CostumeNormal is given when
			// its key has never been written.
			if (PlayerPrefs.HasKey (t.ToString ())) {
				if (PlayerPrefs.GetInt (t.ToString ()) == 1) {
					UpgradeFactory.Add (t);
				}
			} else {
				//as first unlock, check original costume as will not be there!
				if (t == UpgradeFactory.UpgradeType.CostumeNormal) {
					UpgradeFactory.Add (UpgradeFactory.UpgradeType.CostumeNormal);
				}
			}
		}

		if (PlayerPrefs.HasKey ("UpgradePlayerTexture.active")) {
			UpgradePlayerTexture.activeType = (UpgradeFactory.UpgradeType)PlayerPrefs.GetInt ("UpgradePlayerTexture.active");
		} else {
			//no active texture defined - use default
			UpgradePlayerTexture.activeType = UpgradeFactory.UpgradeType.CostumeNormal;
		}

		// Replaces the empty sets made by the constructor with the saved ones.
		m_TutorialsShown = LoadHashSet("m_TutorialsShown");
		m_UnlockedUpgrades = LoadHashSet("m_UnlockedUpgrades");
	}

	private HashSet<string> LoadHashSet(string key)
	{
		HashSet<string> hash = new HashSet<string>();
		if (PlayerPrefs.HasKey(key)) {
			string data = PlayerPrefs.GetString(key);
			foreach (var t in data.Split('|')) {
				// Entries come from the '|' joined string written by SaveHashSet.
				hash.Add(t);
			}
		}
		return hash;
	}

	private void SaveHashSet(string key, HashSet<string> hash)
	{
		// Joins entries with '|'; both callers add an entry first, so the set is never empty here.
		string data = hash.Aggregate((acc, next) => acc + '|' + next);
		PlayerPrefs.SetString(key, data);
		PlayerPrefs.Save();
	}

	public string Md5Sum(string input)
	{

		// Use input string to calculate MD5 hash
		System.Text.Encoding enc = new System.Text.UTF8Encoding ();
		// Hashes the UTF-8 bytes of the input, and the 16 hash bytes are turned back into a string
		// through the same UTF-8 encoding.
		byte[] inputBytes = enc.GetBytes(input);
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider ();
		byte[] hash = md5.ComputeHash (inputBytes);

		return enc.GetString (hash);
	}

	public void ResetProgress()
	{
		//cache certain data
		bool vibrate = Hardware.GetKey ("Vibrate");
		// Settings, ad timing, language, comeback notification values and purchases are read
		// before PlayerPrefs is wiped so they can be written back.
		bool audio = Hardware.GetKey ("Audio");
		float timeSinceAd = PlayerPrefs.GetFloat("TimeSinceAd");
		var language = PlayerPrefs.GetString ("Language");
		//comeback messages
		var comebackW2 = PlayerPrefs.GetInt("comeback_notification_w2");
		var comebackW3 = PlayerPrefs.GetInt("comeback_notification_w3");
		var comebackW4 = PlayerPrefs.GetInt("comeback_notification_w4");
		var comebackW6 = PlayerPrefs.GetInt("comeback_notification_w6");
		
		bool purchase = Inventory.instance.IsPurchased(Inventory.StoreItem.GamePurchase);
		bool multiplePurchase = Inventory.instance.IsPurchased(Inventory.StoreItem.SoccerMoves_CoinMultiplier);
		bool drinkPurchase = Inventory.instance.IsPurchased(Inventory.StoreItem.SoccerMoves_InfinityDrink);

		//reset
		PlayerPrefs.DeleteAll ();
		// Everything else in PlayerPrefs, including each level's keys and costume ownership, is
		// gone after this point.
		PlayerPrefs.Save ();
		
		//restore cached data
		PlayerPrefs.SetInt ("Vibrate", vibrate ? 1 : 0);
		PlayerPrefs.SetInt ("Audio", audio ? 1 : 0);
		PlayerPrefs.SetFloat ("TimeSinceAd", timeSinceAd);
		PlayerPrefs.SetString ("Language", language);
		
		//restore comeback messages
		PlayerPrefs.SetInt("comeback_notification_w2", comebackW2);
		PlayerPrefs.SetInt("comeback_notification_w3", comebackW3);
		PlayerPrefs.SetInt("comeback_notification_w4", comebackW4);
		PlayerPrefs.SetInt("comeback_notification_w6", comebackW6);
		
		//Reset inventory
		Inventory.instance.Reset();

        //Restore if needed
		if (purchase) {
			// Purchases are replayed into the reset inventory so bought items are kept.
			Inventory.instance.PurchaseItem (Inventory.StoreItem.GamePurchase, 1);
        }

		if (multiplePurchase) {
			Inventory.instance.PurchaseItem (Inventory.StoreItem.SoccerMoves_CoinMultiplier, 1);
		}

		if (drinkPurchase) {
			Inventory.instance.PurchaseItem (Inventory.StoreItem.SoccerMoves_InfinityDrink, 1);
		}

		//Objects...
		foreach (var level in levels) {
			// Each setter writes its value straight back into the emptied PlayerPrefs.
			level.progress = LevelProgress.Locked;
			level.goalCreditTier = 0;
			level.rewardCredit = 0;
		}
		levels [0].progress = LevelProgress.Unlocked;
	
		// ResetCredit saves credit and refreshes the digest file.
		ResetCredit ();
		
		upgrades.Clear();
		// The default costume is owned again, and its key is set to 1 so Load adds it after a
		// restart.
		UpgradeFactory.Add (UpgradeFactory.UpgradeType.CostumeNormal);
		PlayerPrefs.SetInt (UpgradeFactory.UpgradeType.CostumeNormal.ToString (), 1);
		UpgradePlayerTexture.Reset ();

		m_TutorialsShown.Clear ();
		m_UnlockedUpgrades.Clear ();
		m_LastLevelCompleted = -1;
		m_Level = 0;
		m_UpgradesAtStart.Clear ();
		m_LevelRewards.Clear ();
		m_CurrentReward = null;

		UIAreaUnlockAnim.unlockArea = String.Empty;
	
		Energy.RechargeFull ();

		Save ();
	}

	public void LoadLevels()
	{
		// Levels are ordered by their index field, so list positions follow that order whatever
		// the order in the JSON.
		levels = LoadFromJson ("Levels_json").OrderBy (lvl => lvl.index).ToList ();
	}

	public enum LevelProgress
	{
		Locked,
		Unlocked,
		Rewarded
	}

	/// <summary>
	/// One playable level: its scene, area and display text from the JSON list, and its progress,
	/// best paid goal tier and paid fame, each saved under the key sceneName-field.
	/// </summary>
	public class Level 
	{
		public String sceneName;
		public String displayName;
		public String area;
		public String areaDisplayName;
		/// <summary>
		/// Empty token until AddReward sets one; it is not saved.
		/// </summary>
		public FBReward.Token reward = new FBReward.Token (string.Empty, string.Empty);

		private LevelProgress m_Progress;
		private int m_GoalCredit;
		private int m_GoalCreditTier;
		private int m_RewardCredit;
		
		public int index;
		public UpgradeFactory.UpgradeType unlocksUpgrade;

		/// <summary>
		/// Original goal credits per area and tier
		/// </summary>
		private static int[,] GOALCREDITS_V1 = 
		{ { 0, 50, 100, 150},
			{ 0, 50, 100, 150},
			{ 0, 50, 100, 150},
			{ 0, 50, 100, 150},
			{ 0, 100, 150, 200}
		};

		/// <summary>
		/// Major High Credit revision
		/// </summary>
		private static int[,] GOALCREDITS_V2 =
		{ { 0, 50, 100, 200 }, //scale 1
			{ 0, 100, 200, 400 }, //scale 2
			{ 0, 150, 300, 600 }, //scale 3
			{ 0, 200, 400, 800 }, //scale 4
			{ 0, 250, 500, 1000 } //scale 5
		};

		// as per VC design is now REWARD BASED ON COMPLETION OF LEVEL
		private static int[] REWARDFAME = {10, 15, 20, 25, 30};

		public LevelProgress progress
		{ 
			get { return m_Progress; }
			set { 
				m_Progress = value;
				// Each change is written to PlayerPrefs at once, without calling PlayerPrefs.Save.
				PlayerPrefs.SetInt (MakeKey ("progress"), (int)this.progress);
			}
		}

		public int goalCreditTier {
			get { return m_GoalCreditTier;}
			set {
				m_GoalCreditTier = value;
				PlayerPrefs.SetInt (MakeKey ("goalCreditTier"), m_GoalCreditTier);
			}
		}

		public int goalCredit {
			// Coins for the best tier paid so far, read from the area's row.
			get { return CreditFromTier (goalCreditTier); }
		}
		
		public int rewardCredit {
			get { return m_RewardCredit; }
			set {
				m_RewardCredit = value;
				PlayerPrefs.SetInt (MakeKey ("rewardCredit"), this.rewardCredit);
			}
		}
		
		/// <summary>
		/// index defaults to 100, which areaIndex treats as area 0; unlocksUpgrade is a type name
		/// that UpgradeFactory parses.
		/// </summary>
		public Level(string area, String sceneName, String displayName, int index = 100, string unlocksUpgrade = "")
		{
			this.sceneName = sceneName;
			this.displayName = displayName;
			// Page suffixes are removed from the stored area so both pages count as one area,
			// while areaDisplayName below starts from the unstripped name.
			this.area = area.Replace(" Page 1", string.Empty).Replace(" Page 2", string.Empty);
			this.index = index;
			this.unlocksUpgrade = UpgradeFactory.StringToUpgrade (unlocksUpgrade);

			// e.g. Pitch 2Col1 is just "Pitch", for path use that only
			int pos = area.IndexOf(' ');
			// Takes the text before the first space, or the whole area when it has no space or
			// starts with one.
			areaDisplayName = pos > 0 ? area.Substring(0,pos) : area;			
			// e.g. MenuUI_StadiumSelect_Emerald
			areaDisplayName = "MenuUI_StadiumSelect_" + areaDisplayName;
			
			// Runs last because the saved keys are built from sceneName.
			Load ();
		}
	
		public bool locked
		{
			get { return progress == LevelProgress.Locked; }
		}

		private void Save()
		{
			PlayerPrefs.SetInt (MakeKey ("progress"), (int)this.progress);
			PlayerPrefs.SetInt (MakeKey ("goalCreditTier"), goalCreditTier);
			PlayerPrefs.SetInt (MakeKey ("rewardCredit"), this.rewardCredit);
			PlayerPrefs.Save ();
		}

		private void Load()
		{
			// No saved progress means a new level, so Save writes Locked, tier 0 and no fame.
			if (PlayerPrefs.HasKey (MakeKey ("progress"))) {
				
				m_Progress = (LevelProgress)PlayerPrefs.GetInt (MakeKey ("progress"));
				m_RewardCredit = PlayerPrefs.GetInt (MakeKey ("rewardCredit"));
				
				if (PlayerPrefs.HasKey (MakeKey ("goalCreditTier"))) {
					m_GoalCreditTier = PlayerPrefs.GetInt (MakeKey ("goalCreditTier"));
				}
				else {
					//ASSUMES was V1 goal credits, so need to recalc and store
					if (PlayerPrefs.HasKey (MakeKey ("goalCredit"))) {
						// Older saves kept the paid coin amount, which is turned into a tier
						// through the V1 table, stored under the new key, and the old key is
						// deleted so this runs once.
						var credit = PlayerPrefs.GetInt (MakeKey ("goalCredit"));
						var tier = GoalCreditTier(credit);
						m_GoalCreditTier = tier;
						PlayerPrefs.SetInt (MakeKey ("goalCreditTier"), goalCreditTier);
						PlayerPrefs.DeleteKey (MakeKey ("goalCredit"));
						PlayerPrefs.Save ();
					}
				}
			} 
			else {
				Save ();
			}
		}

		private String MakeKey(String field)
		{
			return sceneName + "-" + field;
		}

		private int GoalCreditTier(int credit)
		{
			// Finds the V1 column that holds this credit in the level's area row; e.g. 150 in area
			// 4 is tier 2, and an amount found in no column gives tier 0.
			for(int i=0; i<=3; i++) {
				if (credit == GOALCREDITS_V1[areaIndex, i]) {
					return i;
				}
			}
			return 0;
		}
		
		//return depends on the area/scale
		public int CreditFromTier(int tier)
		{
			// Rows of GOALCREDITS_V2 are area indices 0 to 4 and columns are tiers 0 to 3; e.g.
			// area 2, tier 2 gives 300.
			return GOALCREDITS_V2[areaIndex, tier];
		}

		public int CreditFromTierNoImprove(int tier)
		{
			// Half the tier credit with integer division: area 0, tier 3 gives 100.
			return CreditFromTier(tier) / 2;
		}

		/// <summary>
		/// Get index of area.
		/// 
		/// V1, level 0-19  (area 0)
		/// V2, level 10-39 (area 1)
		/// V3, level 30-59 (area 2)
		/// V4  level 50-79 (area 3)
		/// V5  level 70-99 (area 4)
		/// </summary>
		/// <value>The index of the area.</value>
		public int areaIndex
		{
			get {
				// Indices up to 10 and the default 100 are area 0; from 11 up each run of 20
				// indices is one area, so 11 to 30 give 1 and 31 gives 1 + 20 / 20 = 2.
				if (index <= 10) {
					return 0;
				}
				if (index == 100) {
					return 0;
				}
				return 1 + (index - 11) / 20;
			}
		}

		public int RewardForLevel()
		{
			// Fame for completing a level in this area, from 10 for area 0 up to 30 for area 4.
			return REWARDFAME[areaIndex];
		}

		public object jsonObject {
			// Carries the fields the constructor takes, writing None as an empty string to match
			// its default.
			get {
				//parsed in FBGameManager.LoadFromJson
				return new {
					index,
					area,
					displayName,
					sceneName,
					unlocksUpgrade = this.unlocksUpgrade  != UpgradeFactory.UpgradeType.None ? this.unlocksUpgrade.ToString () : string.Empty
				};
			}
		}
	}
}
