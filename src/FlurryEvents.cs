/*
 * Forwards gameplay and UI events to Flurry analytics through FlurryAndroid. Start opens the
 * Flurry session once per process and subscribes a handler to each static or game manager event;
 * OnDestroy removes the same handlers, so the two lists must stay in step. Each handler builds a
 * string-to-string parameter dictionary, often adding current progress, credit or scene name read
 * through the protected properties, and sends it through LogEvent. Level play is logged as a timed
 * event that starts on level load and ends on completion or exit, guarded by m_LevelStarted.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryEvents : MonoBehaviour {
	
	private const string m_ApiKey = "YOUR_FLURRY_API_KEY";
	/// <summary>
	/// Static, so only the first FlurryEvents instance to reach Start opens a session; instances
	/// created later, for example in other scenes, skip InitFlurry.
	/// </summary>
	private static bool g_Initialised = false;
	
	/// <summary>
	/// Highest progress from the game manager, turned into a string for event parameters.
	/// </summary>
	protected string progress {
		get {
			return FBGameManager.instance.MaxProgress().ToString();
		}
	}
	
	protected string credit {
		get {
			return FBGameManager.instance.credit.ToString();
		}
	}
	
	/// <summary>
	/// Scene name stored in FBGameManager.loadedSceneName, used as the level name in events.
	/// </summary>
	protected string level {
		get {
			return FBGameManager.loadedSceneName;
		}
	}
	
	/// <summary>
	/// True from a level load until the first completion or exit, so the timed Level Played event
	/// is ended only once per start.
	/// </summary>
	private bool m_LevelStarted;
	
	private void Start () {
		if (!g_Initialised) {
			InitFlurry();
		}
	
		EventButton.onClick += OnButtonClick;
		
		EventOnShow.onShow += OnShowUI;
		
		UIMenuPage.onEnter += OnEnterMenu;
		
		UIButtonUnlockBuy.onUnlock += OnBuyUnlockArea;
		
		UIButtonUnlockUpgrade.onUnlock += OnBuyUnlockUpgrade;
		
		UIUpgrade.onPurchase += OnBuyUpgrade;
		
		UIUpgradeTexture.onEquip += OnEquipCostume;
		
		UISwipeActivator.g_OnSelectionChange += OnSwipe;

		Recorder.onCommandRecorded += OnCommandRecorded;

		Recorder.onCommandCancelled += OnCommandCancelled;

		Upgrade.onUsed += OnUpgradeUsed;

		// These three are instance events, so FBGameManager.instance must exist here and again in
		// OnDestroy.
		FBGameManager.instance.onLevelLoaded += OnLevelLoaded;
		
		FBGameManager.instance.onLevelComplete += OnLevelComplete;
		
		FBGameManager.instance.onExitLevel += OnLevelExit;

		UIResult.onResultShown += OnLevelResult;
		
		StateRecordFailed.g_onLevelFailed += OnLevelFailed;
		
		UIButtonSocial.onSuccess += OnSocialShare;

		UIResult.onAreaEnd += OnAreaEnd;
		
		UIGetEnergy.onShown += OnGetEnergyDialog;

		EventEnergy.onClick += OnEnergyAction;

		InGameMenu.onSpecialOfferInfiniteEnergy += OnSpecialOfferInfiniteEnergy;
	}
	
	/// <summary>
	/// Removes every handler added in Start; otherwise the static events would keep calling into
	/// this destroyed component.
	/// </summary>
	private void OnDestroy() {		
		EventButton.onClick -= OnButtonClick;
		EventOnShow.onShow -= OnShowUI;
		UIMenuPage.onEnter -= OnEnterMenu;
		UIButtonUnlockBuy.onUnlock -= OnBuyUnlockArea;
		UIButtonUnlockUpgrade.onUnlock -= OnBuyUnlockUpgrade;
		UIUpgrade.onPurchase -= OnBuyUpgrade;
		UIUpgradeTexture.onEquip -= OnEquipCostume;
		UISwipeActivator.g_OnSelectionChange -= OnSwipe;

		Recorder.onCommandRecorded -= OnCommandRecorded;
		Recorder.onCommandCancelled -= OnCommandCancelled;

		Upgrade.onUsed -= OnUpgradeUsed;

		FBGameManager.instance.onLevelLoaded -= OnLevelLoaded;
		FBGameManager.instance.onLevelComplete -= OnLevelComplete;
		FBGameManager.instance.onExitLevel -= OnLevelExit;

		UIResult.onResultShown -= OnLevelResult;

		StateRecordFailed.g_onLevelFailed -= OnLevelFailed;

		UIButtonSocial.onSuccess -= OnSocialShare;

		UIResult.onAreaEnd -= OnAreaEnd;

		UIGetEnergy.onShown -= OnGetEnergyDialog;

		EventEnergy.onClick -= OnEnergyAction;

		InGameMenu.onSpecialOfferInfiniteEnergy -= OnSpecialOfferInfiniteEnergy;
	}
	
	// Initialise Flurry
	private void InitFlurry()
	{
		// The device's unique identifier becomes the Flurry user ID before the session starts.
		FlurryAndroid.setUserID(SystemInfo.deviceUniqueIdentifier);
		FlurryAndroid.onStartSession(m_ApiKey, false, false, false);
		g_Initialised = true;
	}
	
	// Helper log function
	private void LogEvent(string eventName, Dictionary<string, string> parameters = null, bool timed = false)
	{
		// Uses the overload with parameters only when a dictionary is given; timed marks the event
		// so a later endTimedEvent with the same name closes it.
		if (parameters != null) {
			FlurryAndroid.logEvent(eventName, parameters, timed);		
		}
		else {
			FlurryAndroid.logEvent(eventName, timed);
		}
	}

	// Helper end timed event log function
	private void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null)
	{
		// Closes the timed event opened by LogEvent with timed set, matched by event name.
		FlurryAndroid.endTimedEvent(eventName);
	}
	
	/// <summary>
	/// Builds a one-entry parameter dictionary, e.g. ToDict("Level", name) gives a single Level
	/// entry.
	/// </summary>
	private Dictionary<string, string> ToDict(string paramName, string paramVal) {
		return new Dictionary<string, string> {{paramName, paramVal}};
	}
	
	
	// User clicked a button
	private void OnButtonClick(string buttonName)
	{
		LogEvent("Button Clicked", ToDict("Button", buttonName));
	}
	
	// Game showed a UI
	private void OnShowUI(string uiName)
	{
		LogEvent("Show UI", ToDict("UI", uiName));
	}
	
	// Opened a menu panel
	private void OnEnterMenu(string menuName)
	{
		LogEvent("Enter Menu", ToDict("Menu", menuName));
	}
	
	// User bought an area
	private void OnBuyUnlockArea(string area, bool areaOnly)
	{
		var p = new Dictionary<string, string> {
			{"Area", area},
			{"Progress", progress}
		};
		// areaOnly picks between two event names, so area unlocks and level unlocks are counted
		// separately.
		LogEvent(areaOnly?"Buy Unlock Area":"Buy Unlock Levels", p);
	}
	
	// User bought an unlock upgrade
	private void OnBuyUnlockUpgrade(UpgradeFactory.UpgradeType upgrade)
	{
		var upgradeName = UpgradeFactory.GetShortName(upgrade);
		var p = new Dictionary<string, string> {
			{"Upgrade", upgradeName},
			{"Progress", progress}
		};
		LogEvent("Buy Unlock Upgrade", p);
	}
	
	// User bought an upgrade
	private void OnBuyUpgrade(UpgradeFactory.UpgradeType upgrade)
	{
		var upgradeName = UpgradeFactory.GetShortName(upgrade);
		var p = new Dictionary<string, string> {
			{"Upgrade", upgradeName},
			{"Progress", progress},
			{"Credit", credit}
		};
		LogEvent("Buy Upgrade", p);
	}
	
	// User equipped an upgrade that sets the costume
	private void OnEquipCostume(UpgradeFactory.UpgradeType costume)
	{
		string costumeName = UpgradeFactory.GetShortName(costume);
		// Whatever type UpgradePlayerTexture reports as active at this moment is logged as the
		// previous costume.
		string previousCostumeName = UpgradeFactory.GetShortName(UpgradePlayerTexture.activeType);
		
		var p = new Dictionary<string, string> {
			{"Costume", costumeName},
			{"Previous Costume", previousCostumeName},
			{"Progress", progress}
		};
		LogEvent("Equip Costume", p);
	}
	
	// User swiped between level select pages
	private void OnSwipe(GameObject selected)
	{
		LogEvent("Page Selected", ToDict("Page", selected.name));
	}
	
	// Transaction failure
	private void OnPurchaseFail(string error)
	{
		var p = new Dictionary<string, string>{
			{"Result", "Fail"},
			{"Error", error}
		};
		LogEvent("Transaction", p);
	}
	
	// Transaction cancelled
	private void OnPurchaseCancel(string error)
	{
		var p = new Dictionary<string, string>{
			{"Result", "Cancel"},
			{"Error", error}
		};
		LogEvent("Transaction", p);
	}	
	
	// On Command recorded
	private void OnCommandRecorded(Command command)
	{
		// The command's runtime type name tells which kind of command was recorded.
		var p = new Dictionary<string, string>{
			{"Command", command.GetType().ToString()},
			{"Level", level}
		};
		LogEvent("Command Recorded", p);
	}
	
	// On Command cancelled
	private void OnCommandCancelled(Command command)
	{
		
		var p = new Dictionary<string, string>{
						   			{"Command", command.GetType().ToString()},
						   			{"Level", level}
								    };
		LogEvent("Command Cancelled", p);
	}
	
	// On powerup used
	private void OnUpgradeUsed(Upgrade upgrade)
	{
		var upgradeName = UpgradeFactory.GetShortName(upgrade.upgradeType);
		Dictionary<string, string> p = new Dictionary<string, string>{
						   			{"Upgrade", upgradeName},
						   			{"Level", level}
									};
		LogEvent("Upgrade Used", p);
		
		// CompleteLevel and UndoMove also get a second event named after the upgrade's short name,
		// carrying only the level.
		bool doTracking = false;
		switch( upgrade.upgradeType )
		{
		case UpgradeFactory.UpgradeType.CompleteLevel:
		case UpgradeFactory.UpgradeType.UndoMove:
			doTracking = true;
			break;
		}
		
		if( doTracking )
		{
			p = new Dictionary<string, string>{
				{"Level", level}
			};
			
			LogEvent("Upgrade Used - " + upgradeName, p);
		}
	}
	
	
	// On level loaded
	private void OnLevelLoaded(int levelIndex)
	{
		m_LevelStarted = true;
		// Opens the timed Level Played event that OnLevelComplete or OnLevelExit closes.
		LogEvent("Level Played", ToDict("Level", level), true);
	}
	
	// On level complete
	private void OnLevelComplete()
	{
		// Whichever of complete or exit arrives first ends the timer; the cleared flag makes the
		// other a no-op until the next load.
		if ( m_LevelStarted )
		{
			m_LevelStarted = false;
			EndTimedEvent("Level Played", ToDict("Level", level));
		}
	}
	
	// On level exit
	private void OnLevelExit()
	{
		if ( m_LevelStarted )
		{
			m_LevelStarted = false;
			EndTimedEvent("Level Played", ToDict("Level", level));
		}
	}
	
	// On level results shown
	private void OnLevelResult()
	{
		// This local shadows the level property, so the scene name is read through this.level
		// below.
		var level = FBGameManager.instance.currentLevel;
		
		// newer levels will remove the objective, but flurry was already set
		// to get true / false
		var levelHadObjective = (level.rewardCredit > 0) ? "true" : "false";
		
		var p = new Dictionary<string, string>{
						   			{"Level", this.level},
						   			{"Goal", level.goalCreditTier.ToString()},
						   			{"Objective", levelHadObjective},
						   			{"Credit", credit}
									};
		LogEvent("Level Result", p);
	}
	
	// On level failed
	private void OnLevelFailed()
	{
		var p = new Dictionary<string, string>{
						   			{"Level", this.level},
									};
		LogEvent("Level Failed", p);
	}
	
	// On social button shared
	private void OnSocialShare(UIButtonSocial button)
	{
		var p = new Dictionary<string, string>{
						   			{"Button", button.name},
						   			{"Type", button.m_PostType.ToString()}
									};
		LogEvent("Social Share", p);
	}

	// On area end
	private void OnAreaEnd(string gold, string objectives)
	{
		var level = FBGameManager.instance.currentLevel;
		// currentLevel can be null here, in which case the area is logged as "?".
		var area = (level != null) ? level.area : "?";

		var p = new Dictionary<string, string>{
			{"Area", area},
			{"Gold", gold},
			{"Objectives", objectives},
			{"Credit", credit}
		};
		LogEvent("Area End", p);
	}

	// On energy dialog shown
	private void OnGetEnergyDialog(bool outOfEnergy)
	{
		var p = new Dictionary<string, string>{
			{"Out Of Energy", (outOfEnergy ? "Yes" : "No")},
			{"Level", level}
		};
		LogEvent("Energy Dialog Shown", p);
	}

	// On energy button was pressed
	private void OnEnergyAction(string buttonName)
	{
		var p = new Dictionary<string, string>{
			{"Action", buttonName}
		};
		LogEvent("Energy Action", p);
	}

	// On special offer
	private void OnSpecialOfferInfiniteEnergy()
	{
		var p = ToDict("Level", level);
		LogEvent("Special Offer - Infinite Energy", p);
	}
}
