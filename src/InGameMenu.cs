/*
 * In-game HUD driven by game flow events. Start subscribes and forces the Loading view, and the
 * Prepare state builds buttons, toolbar and upgrade icons through SetupUI. Every state change then
 * shows or hides the HUD, toolbar and result screen. While a command is recorded, the matching
 * toolbar tool is told and HUD colliders are off. Upgrade icons sit in columns: expired ones are
 * animated out when play starts or the static refresh flag is set, and RestoreUpgrades puts them
 * back in their slots. Next and replay spend energy first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class InGameMenu : MonoBehaviour
{
	/// <summary>
	/// Raised when the infinite energy offer is shown in place of the get energy dialog.
	/// </summary>
	public static event Action onSpecialOfferInfiniteEnergy = delegate{};
	
	private Recorder m_Recorder;
	private List<GameObject> m_Toolbar;
	public GameObject m_UndoButton;
	public GameObject m_RestartButton;
	public GameObject m_ExitButton;
	public GameObject m_LevelPrepareButton;
	public GameObject m_NewUpgradeIcon;
	public GameObject m_HUD;
	public GameObject m_EndTurnButton;
	public GameObject m_CompleteLevelButton;
	public GameObject m_NextButton;
	public GameObject m_ReplayButton;
	public GameObject m_MenuButton;
	public UIResult m_ResultScreen;
	public UIRewardInfoDisplay m_ObjectiveDisplay;
	public GameObject m_ObjectiveButton;
	public GameObject m_WatchAdButton;
	public GameObject[] m_CommandTool;
	public GameObject m_UpgradesRoot;
	public HUDUpgrade m_UpgradeTemplate;
	public UIWidgetCollection m_FacebookDialog;
	public GameObject m_LoadingIcon;
	public UIWidgetCollection m_GetEnergyDialog;
	public GameObject m_EnergySpecialOffer;
	/// <summary>
	/// Static so other code can request an icon refresh; Update consumes it once and clears it.
	/// </summary>
	public static bool m_RefreshUpgrades = false;
	
	bool m_ShowEndturn = true;
	bool m_ShowNewUpgradeIcon = false;
	bool m_ShowCompleteLevelButton = false;
	bool m_ShowUndoButton = false;
	bool m_ShowAdButton = false;
	bool m_ShowObjectiveButton = true;
	bool m_ShowLevelPrepareButton = true;
	List<HUDUpgrade> m_Upgrades;
	List<GameObject> m_TopRightButtons;

	void Start()
	{
		FBGameManager.instance.events.onGameFlowStateChange += OnStateChange;
		FBGameManager.instance.events.onStartRecordCommand += OnStartRecordCommand;
		FBGameManager.instance.events.onEndRecordCommand   += OnEndRecordCommand;
		FBGameManager.instance.onReloadLevel               += OnReloadLevel;
		m_Recorder = Recorder.instance;
		m_LoadingIcon.SetActiveRecursively(true);
		// Runs before m_TopRightButtons is built. The Loading state never reaches
		// ShiftTopRightButtons, so this order only works for that state.
		OnStateChange(new GameEvents.Args((int)FBGameManager.GameFlowState.Loading));

		m_TopRightButtons = new List<GameObject>();
		m_TopRightButtons.Add(m_RestartButton);
		m_TopRightButtons.Add(m_UndoButton);
		m_TopRightButtons.Add(m_EndTurnButton);
		m_TopRightButtons.Add(m_CompleteLevelButton);
		GameObject.FindWithTag("NGUICamera").GetComponent<Camera>().enabled = true;
	}

	void SetupUI()
	{
		SetButton(ref m_EndTurnButton,       ()=>{m_Recorder.ForcePlayerTurnEnd(true);});
		SetButton(ref m_RestartButton,       ()=>{FBGameManager.instance.ReloadLevel();});
		SetButton(ref m_ExitButton,          ()=>{DoExitButton();});
		SetButton(ref m_LevelPrepareButton,  ()=>{FBGameManager.instance.LoadMenu("Level Prepare", false, true);});
		SetButton(ref m_CompleteLevelButton, ()=>{UpgradeCompleteLevel.Execute();});
		SetButton(ref m_NextButton,          ()=>{DoNextButton ();});
		SetButton(ref m_ReplayButton,        ()=>{DoReplayButton();});
		SetButton(ref m_MenuButton,          ()=>{FBGameManager.instance.GotoMenuFromResult();});
		SetButton(ref m_ObjectiveButton,     ()=>{m_ObjectiveDisplay.OnClick();});
		PagenateToolbar();
		// For example, level index 6 outside "Area51" hides end turn, while index 7 in any area
		// shows it.
		m_ShowEndturn           = FBGameManager.instance.currentLevel.index >= 7 || FBGameManager.instance.currentLevel.area == "Area51";
		m_ShowObjectiveButton   = FBGameManager.instance.currentReward != null;
		m_ShowLevelPrepareButton= UIButtonLevelPrepare.canShow;
		
		m_ShowNewUpgradeIcon = m_ShowLevelPrepareButton;

		m_ShowCompleteLevelButton = UpgradeFactory.HasUpgrade(UpgradeFactory.UpgradeType.CompleteLevel);
		m_ShowUndoButton          = UpgradeFactory.HasUpgrade(UpgradeFactory.UpgradeType.UndoMove);

		m_ShowAdButton = false;

		m_Upgrades      = new List<HUDUpgrade>();
		// Icons step 52 units per row and wrap to a column 54 units over once the row passes 250.
		// That gives slots at y 0, 52, 104, 156 and 208, after which the next column starts at 0.
		float columnPos = 0;
		float rowPos    = 0;

		foreach (Upgrade upgrade in FBGameManager.instance.upgrades)
		{
			if (upgrade.ShouldShowInGameIcon())
			{
				HUDUpgrade thisUpgrade = Instantiate(m_UpgradeTemplate) as HUDUpgrade;
				thisUpgrade.SetType(upgrade.upgradeType);
				thisUpgrade.transform.parent        = m_UpgradesRoot.transform;
				thisUpgrade.transform.localPosition = new Vector3(columnPos, rowPos, 0);
				thisUpgrade.transform.localScale    = Vector3.one;
				m_Upgrades.Add(thisUpgrade);
				
				rowPos += 52;
				
				if (rowPos > 250)
				{
					rowPos      =   0;
					columnPos  += 54;
				}
			}
		}
		
		if (m_FacebookDialog)
		{
			m_FacebookDialog.HideUI();
		}
	}

	void OnDestroy()
	{
		FBGameManager.instance.events.onGameFlowStateChange -= OnStateChange;
		FBGameManager.instance.events.onStartRecordCommand -= OnStartRecordCommand;
		FBGameManager.instance.events.onEndRecordCommand   -= OnEndRecordCommand;
		FBGameManager.instance.onReloadLevel               -= OnReloadLevel;
	}

	void Update()
	{
		if (m_RefreshUpgrades)
		{
			StartCoroutine(ExpireOldUpgrades());
			m_RefreshUpgrades = false;
		}
	}

	/// <summary>
	/// Binds toolbar widget i to the first recorded command of the i-th base type, so m_CommandTool
	/// needs one entry per type. Widgets start hidden, and OnStateChange shows them only in Play.
	/// </summary>
	void PagenateToolbar()
	{
		m_Toolbar = new List<GameObject>();

		Command.BaseType[] toolbar = new[] {
			Command.BaseType.Run, 
			Command.BaseType.Pass
		};

		for (int i=0; i<toolbar.Length; ++i)
		{
			Command  command  = m_Recorder.commandTypes[toolbar[i]][0];
			GameObject widget = m_CommandTool[i];

			CommandTool tool = widget.GetComponent<CommandTool>();
			tool.Init(command);
			m_Toolbar.Add(widget);
			widget.SetActiveRecursively(false);
		}
	}

	void SetButton(ref GameObject button, FBButtonAction.Action action)
	{
		FBButtonAction fbButton = button.GetComponent<FBButtonAction>();
		fbButton.action = action;
	}
	
	void SetLabel(ref GameObject go, string label)
	{
		UILabel labelWidget = go.GetComponent<UILabel>();
		if (labelWidget == null) labelWidget = go.GetComponentInChildren<UILabel>();
		labelWidget.text = label;
	}

	/// <summary>
	/// Walks a copy of m_Upgrades so that removals during the waits don't disturb the loop. i stays
	/// the index into that copy.
	/// </summary>
	IEnumerator ExpireOldUpgrades()
	{
		int i=0;
		List<HUDUpgrade> upgradeList = new List<HUDUpgrade>(m_Upgrades);
		foreach (HUDUpgrade upgrade in upgradeList)
		{
			// Taken out of m_Upgrades before its expiry plays, so a pass started meanwhile leaves it
			// (and the icons it moves) to this one.
			if (!upgrade.upgrade.stillHasUses && m_Upgrades.Remove(upgrade))
			{
				float columnPos = upgrade.transform.position.x;
				yield return StartCoroutine(upgrade.Expire());
				// The part of the copy after the expired icon; for example, 5 icons with i at 1
				// gives indexes 2 to 4. Those in the same world x column drop one 52-unit row, 0.2
				// s apart.
				foreach (HUDUpgrade upg in upgradeList.GetRange(i+1, upgradeList.Count - 1 - i))
				{
					if (upg.transform.position.x == columnPos)
					{
						yield return new WaitForSeconds(0.2f);
						Vector3 pos = upg.transform.localPosition;
						pos.y -= 52;
						upg.transform.localPosition = pos;
					}
				}
			}
			++i;
		}
		
		// The complete level button expires on its own path, and the remaining top-right buttons
		// then close the gap.
		HUDUpgradeButton completeLevel = m_CompleteLevelButton.GetComponent<HUDUpgradeButton>();
		if (completeLevel != null && completeLevel.upgrade != null && !completeLevel.upgrade.stillHasUses)
		{
			yield return StartCoroutine(completeLevel.Expire());
			ShiftTopRightButtons();
		}
	}

	/// <summary>
	/// Repeats the SetupUI layout over all shown upgrades so each type lands in the slot it had.
	/// Only listed types with no current icon get a new one, and every listed type plays
	/// ShowChange.
	/// </summary>
	public void RestoreUpgrades(List<UpgradeFactory.UpgradeType> restoreList)
	{
		float columnPos = 0;
		float rowPos    = 0;
		
		foreach (Upgrade _upgrade in FBGameManager.instance.upgrades)
		{
			Upgrade upgrade = _upgrade;
			
			if (upgrade.ShouldShowInGameIcon())
			{
				if (restoreList.Contains(upgrade.upgradeType))
				{
					HUDUpgrade thisUpgrade = m_Upgrades.FirstOrDefault(u => u.upgrade.upgradeType == upgrade.upgradeType);
					if (!thisUpgrade)
					{
						// Icons that its expiry moved down into this slot go back up.
						foreach (HUDUpgrade upg in m_Upgrades.Where(u => u.transform.localPosition.x == columnPos && u.transform.localPosition.y >= rowPos))
						{
							upg.transform.localPosition += new Vector3(0, 52, 0);
						}
						thisUpgrade = Instantiate(m_UpgradeTemplate) as HUDUpgrade;
						thisUpgrade.SetType(upgrade.upgradeType);
						thisUpgrade.transform.parent        = m_UpgradesRoot.transform;
						thisUpgrade.transform.localPosition = new Vector3(columnPos, rowPos, 0);
						thisUpgrade.transform.localScale    = Vector3.one;
						m_Upgrades.Add(thisUpgrade);
					}

					thisUpgrade.ShowChange();
				}
				// Slots advance for every shown upgrade, restored or not, so positions keep
				// matching the original layout.
				rowPos += 52;
					
				if (rowPos > 250)
				{
					rowPos      =   0;
					columnPos  += 54;
				}
			}
		}
	}

	public void OnUndoCommand(Command command)
	{
		CommandTool tool = GetCommandToolForCommand(command);
		if (tool)
		{
			tool.OnUndoCommand(command);
		}
	}

	/// <summary>
	/// Each branch tests the new state on its own, so one change can run several of them.
	/// </summary>
	void OnStateChange(GameEvents.Args args)
	{
		int  newState  = args.integer;

		if (newState == (int)FBGameManager.GameFlowState.Loading)
		{
			m_LoadingIcon.SetActiveRecursively(true);
		}

		if (newState == (int)FBGameManager.GameFlowState.Prepare)
		{
			m_LoadingIcon.SetActiveRecursively(false);
			// Each Prepare reruns SetupUI, which reads level and upgrade state afresh.
			SetupUI();
		}

		// Visibility flags come from the last SetupUI; before the first Prepare they keep their
		// field defaults.
		if (m_HUD != null)
		{
			bool  isPlaying = newState == (int)FBGameManager.GameFlowState.Play;
			m_HUD.SetActiveRecursively(isPlaying);
			
			m_EndTurnButton.SetActiveRecursively      (isPlaying && m_ShowEndturn);
			m_ObjectiveButton.SetActiveRecursively    (isPlaying && m_ShowObjectiveButton);
			m_LevelPrepareButton.SetActiveRecursively (isPlaying && m_ShowLevelPrepareButton);
			m_NewUpgradeIcon.SetActiveRecursively     (isPlaying && m_ShowNewUpgradeIcon);
			if (m_UndoButton != null)
			{
				m_UndoButton.SetActiveRecursively         (isPlaying && m_ShowUndoButton);
			}
			if (m_CompleteLevelButton != null)
			{
				m_CompleteLevelButton.SetActiveRecursively(isPlaying && m_ShowCompleteLevelButton);
			}
			m_WatchAdButton.SetActiveRecursively      (isPlaying && m_ShowAdButton);

			// The restart button stays hidden in every state, yet its position still anchors
			// ShiftTopRightButtons.
			m_RestartButton.SetActiveRecursively(false);

			if (isPlaying)
			{
				ShiftTopRightButtons();
			}
		}

		if (m_Toolbar != null)
		{
			foreach (GameObject tool in m_Toolbar)
			{
				tool.SetActiveRecursively(newState == (int)FBGameManager.GameFlowState.Play);
			}
		}
		
		if (m_ResultScreen != null)
		{
			bool  isShowing = newState == (int)FBGameManager.GameFlowState.Result;
			m_ResultScreen.gameObject.SetActiveRecursively(isShowing);
			if (isShowing)
			{
				m_ResultScreen.Show();
			}
		}

		// Entering Play checks for upgrades that have run out of uses.
		if (newState == (int)FBGameManager.GameFlowState.Play)
		{
			StartCoroutine(ExpireOldUpgrades());
		}
	}

	/// <summary>
	/// Turns off every collider under the HUD so taps can't reach its buttons while a command is
	/// recorded.
	/// </summary>
	void SetButtonsEnabled(bool state)
	{
		foreach (Collider col in m_HUD.GetComponentsInChildren<Collider>()) {
			col.enabled = state;
		}
	}

	void OnStartRecordCommand(GameEvents.Args args)
	{
		CommandTool tool = GetCommandToolForCommand(args.command);
		if (tool)
		{
			tool.StartRecord(args.command);
		}

		SetButtonsEnabled(false);
	}

	void OnEndRecordCommand(GameEvents.Args args)
	{
		CommandTool tool = GetCommandToolForCommand(args.command);
		if (tool)
		{
			tool.EndRecord(args.command);
		}

		SetButtonsEnabled(true);
	}

	/// <summary>
	/// Matches by base type only. m_Toolbar is built in PagenateToolbar, so this needs SetupUI to
	/// have run.
	/// </summary>
	CommandTool GetCommandToolForCommand(Command command)
	{
		foreach (GameObject wg in m_Toolbar)
		{
			CommandTool tool = wg.GetComponent<CommandTool>();
			if (tool && tool.commandType.baseType == command.baseType)
			{
				return tool;
			}
		}
		return null;
	}

	/// <summary>
	/// When a reload is announced, blacks out the screen, returns the HUD to its Loading view and
	/// hides any active tutorial.
	/// </summary>
	void OnReloadLevel()
	{
		GameObject fader = GameObject.FindWithTag("ScreenFade");
		if (fader)
		{
			fader.GetComponent<ScreenFade>().SetBlack();
		}
		OnStateChange(new GameEvents.Args((int)FBGameManager.GameFlowState.Loading));
		
		TutorialSequence tutorial = (TutorialSequence)FindObjectOfType(typeof(TutorialSequence));
		if (tutorial)
		{
			tutorial.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Lays out active top-right buttons leftwards from the first listed button's position, 70
	/// units apart, so hidden ones leave no gap. For example, with only undo and end turn active,
	/// they sit at x and x - 70.
	/// </summary>
	void ShiftTopRightButtons()
	{
		float rowPos    = m_TopRightButtons.First().transform.localPosition.y;
		float columnPos = m_TopRightButtons.First().transform.localPosition.x;
		
		foreach (GameObject go in m_TopRightButtons)
		{
			if (go.active)
			{
				go.transform.localPosition = new Vector3(columnPos, rowPos, 0);
				columnPos -= 70;
			}
		}
	}

	void DoExitButton()
	{
		StartCoroutine(ExitButtonSequence());
	}

	IEnumerator ExitButtonSequence()
	{
		yield return new WaitForSeconds(0.5f);
		
		FBGameManager.instance.LoadMenu("", true, true);
	}


	void DoNextButton()
	{
		// A pending area unlock animation or a just-unlocked upgrade lets the player continue
		// without spending energy.
		if (UIAreaUnlockAnim.doUnlock || UILevelPrepare.m_UpgradeJustUnlocked != UpgradeFactory.UpgradeType.None)
		{
			FBGameManager.instance.ProceedToNextLevel();
		}
		else
		{
			UseEnergyToPerform(()=>{FBGameManager.instance.ProceedToNextLevel();});
		}
	}


	void DoReplayButton()
	{
		UseEnergyToPerform(()=>{FBGameManager.instance.ReloadLevel();});
	}


	/// <summary>
	/// Three outcomes. With energy, the action runs after energy is spent. Otherwise the infinite
	/// energy offer opens when CheckUseEnergy asks for it and the offer object exists. Failing
	/// both, the get energy dialog opens.
	/// </summary>
	void UseEnergyToPerform(FBButtonAction.Action action)
	{
		bool showOffer = false;
		if (UIGetEnergy.CheckUseEnergy(ref showOffer))
		{
			StartCoroutine(UseEnergySequence(action));
		}
		else if (showOffer && m_EnergySpecialOffer != null)
		{
			m_EnergySpecialOffer.SetActiveRecursively(true);
			Energy.g_InfiniteEnergyOffered = true;
			onSpecialOfferInfiniteEnergy();
		}
		else
		{
			m_GetEnergyDialog.ShowUI();
		}
	}

	/// <summary>
	/// Energy is spent before the wait, and the result buttons' colliders go off so a second tap
	/// can't spend again during the half second.
	/// </summary>
	IEnumerator UseEnergySequence(FBButtonAction.Action action)
	{
		Energy.Use();
		m_NextButton  .collider.enabled = false;
		m_ReplayButton.collider.enabled = false;
		m_MenuButton  .collider.enabled = false;
		yield return new WaitForSeconds(0.5f);
		
		action();
	}
}
