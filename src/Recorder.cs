/*
 * Records the human side's turn-based moves as Command objects and alternates them with AI
 * opponent turns. Presses and drags that the UI lets fall through pick a player and start a
 * command. Update polls that command each frame and then commits, swaps or cancels it. Committing
 * moves selection to the next available player until none remain. Ending a player turn starts the
 * opponent turn, and the m_EventOpponentTurnEnded handler then either restarts a player turn or
 * finishes recording. A stack of characters in commit order drives undo, and per-type budgets cap
 * how many Run, Pass and Shoot commands can be committed across the whole recording.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Recorder : MonoBehaviour
{	
	private Command m_SelectedCommand = null;
	private Player m_SelectedPlayer = null;
	private Command m_PreviewCommand = null;
	/// <summary>
	/// Acts as a flag rather than a countdown: it is set to 1.5 while an opponent turn runs and is
	/// -1 otherwise. Update never decrements it; it ends the turn once no opponent is previewing.
	/// </summary>
	private float m_OpponentTurnTimer = -1;
	/// <summary>
	/// Counts down in Update while positive and ends the player turn when it reaches zero; -1 means
	/// no delayed end is pending.
	/// </summary>
	private float m_EndPlayerTurnTimer = -1;

	/// <summary>
	/// Prefab of the command that was being recorded before it was swapped for a shoot, kept so
	/// that a Replace result can restore it.
	/// </summary>
	private Command m_PreviousCommandType = null;
	/// <summary>
	/// The press handling only ever assigns SingleHold or None, and the value goes back to None
	/// once a command starts.
	/// </summary>
	private Tap m_CurrentTap = Tap.None;
	/// <summary>
	/// Screen position of the latest press; new commands start at the pitch point under it.
	/// </summary>
	private Vector2 m_StartInputPosition;

	private Opponent m_Opponent = null;
	
	/// <summary>
	/// Starting budgets for Run and Pass, copied into m_CommandsAvailable in Awake; Shoot always
	/// gets a budget of 1.
	/// </summary>
	public int m_NumRuns = 1;
	public int m_NumPasses = 1;
	/// <summary>
	/// Per-type prefabs ordered by upgrade level; index 0 is the base command used for new
	/// recordings and for level lookups.
	/// </summary>
	public Command[] m_RunCommands;
	public Command[] m_PassCommands;
	public Command[] m_ShootCommands;
	public Command m_WaitCommand;
	public CommandTackle m_TemplateTackle;
	public CommandIntercept m_TemplateIntercept;
	public CommandSave m_TemplateSave;

	private List<Character> m_AvailablePlayers = new List<Character>();
	private Player m_Shooter;
	/// <summary>
	/// Real time at which the pointer first went over the goal while a ball carrier recorded a
	/// non-shoot command; 0 when it is not over the goal.
	/// </summary>
	private float m_OverGoalStart = 0.0f;
	private Dictionary<Command.BaseType, Command[]> m_Commands;
    private Dictionary<Command.BaseType, int> m_CommandsAvailable;
	/// <summary>
	/// Characters in the order their commands were committed, including opponents and wait fillers;
	/// undo pops it to find whose last command to remove.
	/// </summary>
	private Stack<Player> m_UndoStack;
	/// <summary>
	/// Base types that GetAvailableCommand refuses whatever their remaining budget.
	/// </summary>
	private HashSet<Command.BaseType> m_RestrictedCommands = new HashSet<Command.BaseType>();
	private TouchAdapter m_MultiTouch;
	private bool m_IsRecording = false;
	private bool m_Undoing = false;

    private static Recorder m_Instance;

	/// <summary>
	/// Initialised with empty handlers so they can be invoked without a null check.
	/// </summary>
	public static event Action<Command> onCommandRecorded = (Command a) => { };
	public static event Action<Command> onCommandCancelled = (Command a) => { };
	public delegate bool RecorderEvent();
	/// <summary>
	/// With several handlers attached, only the last handler's return value decides whether
	/// recording continues.
	/// </summary>
	public event RecorderEvent m_EventOpponentTurnEnded;

	public enum Tap
	{
		None = 0,
		Single = 1,
		Double = 2,
		Drag = 3,
		Start = 4,
		SingleHold = 5,
		DoubleHold = 6,
		SingleClick = 7,
		DoubleClick = 8,
	}

	public bool isRecording { get { return m_IsRecording; } }
	public Player shooter { get { return m_Shooter; } }
	public Command selectedCommand { get { return m_SelectedCommand; } }
	public Dictionary<Command.BaseType, int> commandsAvailable { get { return m_CommandsAvailable; } }
	public Dictionary<Command.BaseType, Command[]> commandTypes { get { return m_Commands; } }
	public Dictionary<Command.BaseType, int> commandUpgradeLevel { get; set; }
	/// <summary>
	/// True whenever no opponent turn is running, including before recording starts.
	/// </summary>
	public bool isPlayerTurn { get { return m_OpponentTurnTimer <= 0.0f; } }
	public bool isUndoing { get { return m_Undoing; } }
    
    public static Recorder instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        // The most recent Awake takes the singleton slot, and OnDestroy clears it.
        m_Instance = this;
		m_SelectedPlayer = null;
		m_SelectedCommand = null;
		m_PreviewCommand = null;
		m_AvailablePlayers = new List<Character>();
		
		// Create dictionary for ease of use
		m_Commands = new Dictionary<Command.BaseType, Command[]>();
		// The rest of the class indexes these dictionaries directly, so only these three base
		// types are valid keys.
		m_Commands.Add(Command.BaseType.Run, m_RunCommands);
		m_Commands.Add(Command.BaseType.Pass, m_PassCommands);
		m_Commands.Add(Command.BaseType.Shoot, m_ShootCommands);

		m_CommandsAvailable = new Dictionary<Command.BaseType, int>();
		// Budgets are set only here and are not refilled between turns; commits decrement them and
		// undo refunds them.
		m_CommandsAvailable.Add(Command.BaseType.Run, m_NumRuns);
		m_CommandsAvailable.Add(Command.BaseType.Pass, m_NumPasses);
		m_CommandsAvailable.Add(Command.BaseType.Shoot, 1);

		// Level 0 means no upgrade, so GetUpgradedCommand returns null until a level is raised
		// through the public setter.
		commandUpgradeLevel = new Dictionary<Command.BaseType, int>();
		commandUpgradeLevel.Add(Command.BaseType.Run, 0);
		commandUpgradeLevel.Add(Command.BaseType.Pass, 0);
		commandUpgradeLevel.Add(Command.BaseType.Shoot, 0);

		m_UndoStack = new Stack<Player>();
		m_RestrictedCommands = new HashSet<Command.BaseType>();

		// This makes fallThrough active
		UICamera.fallThrough = gameObject;
		m_MultiTouch = new TouchAdapter("Fire2", 2);

		m_IsRecording = false;
		m_Undoing = false;
	}

	/// <summary>
	/// Selects the object tagged Player if there is one, then StartPlayerTurn fills the available
	/// list and reselects. The ball carrier ends up selected when a player holds the ball,
	/// otherwise the first available player.
	/// </summary>
	public void StartRecording() {
		m_IsRecording = true;
		GameObject player = GameObject.FindWithTag("Player");
		if (player) SelectPlayer(player.GetComponent<Player>());
		StartPlayerTurn();
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	private void Update()
    {
		// During an opponent turn the rest of Update is skipped each frame while any GridOpponent
		// is previewing. Once none is, the turn ends and the recording handling below runs in the
		// same frame.
		if (m_OpponentTurnTimer > 0.0f) {
			bool noOpponentPreviewing = true;
			foreach (Character opp in Character.opponents) {
				if (opp is GridOpponent && ((GridOpponent)opp).previewing) {
					noOpponentPreviewing = false;
					break;
				}
			}
			if (noOpponentPreviewing) {
				EndOpponentTurn();
			} else {
				return;
			}
		} else if (m_EndPlayerTurnTimer > 0.0f) {
			m_EndPlayerTurnTimer -= Time.deltaTime;
			if (m_EndPlayerTurnTimer <= 0.0f) {
				EndPlayerTurn(startOpponentTurn: true);
			}
		}

		// A command is being recorded: poll it, store the result on the command, and let GridAI's
		// reaction display decide between the base and upgraded variant before acting on the
		// result.
		if (m_SelectedPlayer != null && m_SelectedCommand != null) {
			Command.RecordResult result = m_SelectedCommand.UpdateRecord();
			m_SelectedCommand.m_Result = result;

			// When ShowReactions returns true, a base command is replaced by its upgraded prefab;
			// otherwise an upgraded command drops back to base. Either swap restarts recording and
			// causes this frame's result to be ignored.
			bool forceReaction = GridAI.ShowReactions(m_SelectedCommand, m_SelectedPlayer);
			if (forceReaction)
			{
				if (TryUpgradeCommand())
				{
					result = Command.RecordResult.UpgradeDowngrade;
				}
			}
			else
			{
				if (TryDowngradeCommand())
				{
					result = Command.RecordResult.UpgradeDowngrade;
				}
			}
			
			// Commit: spend one unit of the type's budget, finalise the command, give it to the
			// player and push the player onto the undo stack.
			if (result == Command.RecordResult.Done) {
				// confirm move
				GetComponent<AudioSource>().Play();
				m_CommandsAvailable[m_SelectedCommand.baseType]--;
				m_SelectedCommand.EndRecord(previewMode: false);
				m_SelectedPlayer.recordingCommand = null;
				m_SelectedPlayer.AddCommand(m_SelectedCommand);
				m_UndoStack.Push(m_SelectedCommand.player);

				onCommandRecorded(m_SelectedCommand);

				// A shot, or no budget left, ends the whole recording. Remaining players get
				// waits, opponents get commands without previews, and the opponent turn ends at
				// once before FinishRecording stops recording.
				if (m_SelectedCommand is CommandShoot || TotalCommandsLeft() == 0) {
					// Already added, so FinishRecording must not count and add it again.
					m_SelectedCommand = null;
					m_AvailablePlayers.Remove(m_SelectedPlayer);
					ForcePlayerTurnEnd(startOpponentTurn: false);
					StartOpponentTurn(previewCommands: false);
					EndOpponentTurn();
					FinishRecording();
					FBGameManager.instance.SetUpgradesUsed();
				} else {
					// The ball may now be attached to someone else, so attachment is rechecked
					// before moving on to the next player.
					Ball ball = Ball.instance;
					if (ball) {
						ball.CheckForCharacterAttach();
					}
					PlayerMoveFinished();
				}
				m_SelectedCommand = null;
			} else if(result == Command.RecordResult.Replace) {
				ReplaceSelectedCommand(replaceWithShoot: false);
			} else if (result == Command.RecordResult.UpgradeDowngrade) {
				// Do nothing now.
			} else if (result == Command.RecordResult.Cancelled) {
				// Cancelling spends nothing, because budget is only decremented on commit.
				onCommandCancelled(m_SelectedCommand);
				CancelCommand(m_SelectedCommand);
				m_SelectedCommand = null;
			} else {
				// A ball carrier pointing at the goal layer for more than 0.3 s of real time has
				// the command turned into a shoot, unless a shoot was cancelled within the last
				// 1.5 s. Example: the pointer enters at t=10.0 and the last cancel was at t=9.0;
				// at t=10.31 the first check passes but 10.31-9.0=1.31 fails, so the swap waits
				// until just after t=10.5.
				Vector3 goalPoint;
				if (m_SelectedPlayer.hasBall && !(m_SelectedCommand is CommandShoot) && CommandTarget.TouchPoint(1 << LayerMask.NameToLayer("Goal"), out goalPoint)) {
					// entering shoot state
					if (m_OverGoalStart <= 0.0f) {
						m_OverGoalStart = Time.realtimeSinceStartup;
					} else {
						if (Time.realtimeSinceStartup - m_OverGoalStart > 0.3f && Time.realtimeSinceStartup - CommandShoot.timeCancelled > 1.5f) {
							ReplaceSelectedCommand(replaceWithShoot: true);
						}
					}
				} else {
					m_OverGoalStart = 0.0f;
				}
			}
		} else if (m_SelectedPlayer && m_PreviewCommand && m_SelectedPlayer.IsDone()) {
			EndPreview();
		}
	}

	private void StartPreview(Command command) {
		m_SelectedPlayer.Preview(command);
		m_PreviewCommand = command;
	}

	private void EndPreview() {
		m_PreviewCommand = null;
		PlayerMoveFinished();
	}

	/// <summary>
	/// Removes the current player from this turn. If others remain but none can use any type that
	/// still has budget, they are all given waits; otherwise the first remaining player is
	/// selected. With nobody left, the opponent turn starts.
	/// </summary>
	private void PlayerMoveFinished() {
		// Done with this player
		m_AvailablePlayers.Remove(m_SelectedPlayer);
		m_SelectedPlayer.SetHighlight(false);

		if (m_AvailablePlayers.Count > 0) {
			// are there any commands left in the turn...
			if(!ValidCommandsLeftInTurn()){
				ForcePlayerTurnEnd();
			}
			else {
				SelectPlayer(m_AvailablePlayers[0] as Player);
				SetValidPlayerHighlights();
			}
		} else {
			EndPlayerTurn(true);
		}
	}

	/// <summary>
	/// Each player who has not acted gets an instantiated wait command and an undo entry, so undo
	/// can later pop those waits and return the player to the available list.
	/// </summary>
	public void ForcePlayerTurnEnd(bool startOpponentTurn = true) {
		foreach (Player player in m_AvailablePlayers) {
			Command wait = Instantiate(m_WaitCommand, player.transform.position, player.transform.rotation) as Command;
			wait.player = player;
			player.AddCommand(wait);
			m_UndoStack.Push(player);
			player.SetHighlight(false);
		}
		m_AvailablePlayers.Clear();
		EndPlayerTurn(startOpponentTurn);
	}

	/// <summary>
	/// Appends every player to the available list, then selects the ball carrier if a Player holds
	/// the ball, otherwise the first entry.
	/// </summary>
	private void StartPlayerTurn() {
		foreach (Character player in Character.players) {
			m_AvailablePlayers.Add(player);
		}
		Character attachedPlayer = Ball.instance.GetAttachedCharacter();
		if (attachedPlayer is Player) {
			SelectPlayer(attachedPlayer as Player);
		} else if (m_AvailablePlayers.Count > 0) {
			SelectPlayer(m_AvailablePlayers[0] as Player);
		}
		SetValidPlayerHighlights();
 	}

	private void ShowGoalHighlight(bool state) {
		GameObject goal = GameObject.FindWithTag("GoalIndicator");
		if (goal) {
			goal.renderer.enabled = state;
			if (state) {
				goal.animation.Play();
			} else {
				goal.animation.Stop();
			}
		}
	}

	private void EndPlayerTurnAfterDelay() {
		m_EndPlayerTurnTimer = 2.0f;
	}

	/// <summary>
	/// Reselects the ball carrier, or nothing when no Player holds the ball. It can also start the
	/// opponent turn and replay each player's last command as a preview, and it always cancels any
	/// pending delayed end.
	/// </summary>
	private void EndPlayerTurn(bool startOpponentTurn) {
		SelectPlayer(Ball.instance.GetAttachedCharacter() as Player);
		if (startOpponentTurn) {
			StartOpponentTurn();
			foreach (Character character in Character.instances){
				if (character is Player){
					Player player = character as Player;
					player.PreviewLastCommand();
				}
			}
		}
		m_EndPlayerTurnTimer = -1.0f;
	}

	/// <summary>
	/// Each GridOpponent gets a command from GridAI based on its reaction to the players. After one
	/// opponent's take-ball command succeeds, later opponents get no command added, pushed or
	/// previewed. Every Opponent then starts playing.
	/// </summary>
	private void StartOpponentTurn(bool previewCommands = true) {
		m_OpponentTurnTimer = 1.5f;
		IList<Player> players = Character.players.Select(player => player as Player).ToList();
		bool takeSucceeded = false;
		foreach (Character character in Character.opponents) {
			if (character is GridOpponent) {
				GridOpponent opponent = character as GridOpponent;
				IList<Player> selectedPlayers = GridAI.OpponentReaction(opponent, players);
				Command command = GridAI.GetCommand(opponent, selectedPlayers, m_OpponentTurnTimer, false, null);
				command.transform.position = opponent.transform.position;
				
				CommandTakeBall takeAttemptCommand = command as CommandTakeBall;
				if (!takeSucceeded) {
					opponent.AddCommand(command);
					m_UndoStack.Push(opponent);
					
					if (takeAttemptCommand && takeAttemptCommand.succeed) {
						takeSucceeded = true;
					}

					if (previewCommands) {
						opponent.Preview(command);
					}
				}

				opponent.SetMoveDisplay(false);
			}
		}

		foreach (Character character in Character.instances) {
			if (character is Opponent) {
				character.StartPlaying();
			}
		}
	}

	/// <summary>
	/// Clears the opponent-turn flag first, so isPlayerTurn is already true while the handler runs.
	/// With no handler, recording continues; otherwise the handler's result chooses between a new
	/// player turn and FinishRecording.
	/// </summary>
	private void EndOpponentTurn() {
		m_OpponentTurnTimer = -1.0f;

		bool continueRecording = true;
		if (m_EventOpponentTurnEnded != null) {
			continueRecording = m_EventOpponentTurnEnded();
		}

		if (continueRecording) {
			foreach (Character character in Character.opponents) {
				character.StartRecording();
			}

			foreach (Character character in Character.instances) {
				if (character is Opponent) {
					character.StartRecording();
				}
			}

			StartPlayerTurn();
		} else {
			FinishRecording();
		}
	}

	/// <summary>
	/// Finalises, in preview mode, the last command of each player who already acted this turn so
	/// the ball reflects those moves. It then returns the Player the ball is attached to, or null.
	/// </summary>
	private Player DetermineShooter() {
		foreach (Character character in Character.instances) {
			if (character is Player && !m_AvailablePlayers.Contains(character)) {
				Player player = character as Player;
				Command command = player.LastCommand();
				if (command) {
					command.EndRecord(previewMode: true);
				}
			}
		}

		Ball ball = Ball.instance;
		if (ball) {
			ball.CheckForCharacterAttach();
		}

		return ball.GetAttachedCharacter() as Player;
	}

	/// <summary>
	/// Used when shooting happens in the play phase: no shoot command is recorded, and the shooter
	/// is read from the ball after this turn's moves are previewed.
	/// </summary>
	public void Shoot() {
		m_Shooter = DetermineShooter();
		EndPlayerTurn(startOpponentTurn: false);
		FinishRecording();
	}

	/// <summary>
	/// Discards an uncommitted command: clears the player's recording slot, shows run moves when a
	/// grid exists, notifies the game manager's events and destroys the command object. Callers
	/// clear m_SelectedCommand themselves.
	/// </summary>
	private void CancelCommand(Command command) {
		m_SelectedPlayer.recordingCommand = null;
		if(Grid.instance != null)
			Grid.instance.ShowMoves(GridMove.Type.Run, true);
		FBGameManager.instance.events.OnEndRecordCommand(command);
		Destroy(command.gameObject);
	}

	/// <summary>
	/// The level is the index of the prefab with the same concrete type in its base type's array.
	/// Example: with Run prefabs [A, B], an instance of B has level 1; waits and unmatched types
	/// are level 0.
	/// </summary>
	public int CommandLevel(Command command){
		if (command is CommandWait){
			return 0;
		}
		for(int i = 0; i < m_Commands[command.baseType].Length; ++i){
			if(m_Commands[command.baseType][i].GetType() == command.GetType())
				return i;
		}
		return 0;
	}

	public bool IsBaseCommand(Command command) {
		return CommandLevel(command) == 0;
	}

	public bool IsUpgradedCommand(Command command) {
		return CommandLevel(command) > 0;
	}
	
	/// <summary>
	/// Returns the prefab at the base type's current upgrade level, or null when the type has a
	/// single variant or its level is 0. Example: Pass prefabs [P0, P1, P2] at level 2 gives P2.
	/// </summary>
	private Command GetUpgradedCommand(Command command){
		Command[] commands = m_Commands[command.baseType];
		if (commands.Length > 1) {
			int level = commandUpgradeLevel[command.baseType];
			if (level > 0) {
				return commands[level];
			}
		}
		return null;
	}

	private Command GetDowngradedCommand(Command command){
		Command[] commands = m_Commands[command.baseType];
		if (commands.Length > 0) {
			return commands[0];
		}
		return null;
	}

	/// <summary>
	/// Swaps the recording command for its upgrade by cancelling it and starting the upgrade on the
	/// same player at the stored press position.
	/// </summary>
	private bool TryUpgradeCommand() {
		if (IsBaseCommand(m_SelectedCommand)) {
			Command upgradeCommand = GetUpgradedCommand(m_SelectedCommand);
			if (upgradeCommand != null) {
				CancelCommand(m_SelectedCommand);
				StartRecordCommandOnPlayer(upgradeCommand, m_SelectedPlayer);
				return true;
			}
		}
		return false;
	}

	private bool TryDowngradeCommand() {
		if (IsUpgradedCommand(m_SelectedCommand)) {
			Command downgradeCommand = GetDowngradedCommand(m_SelectedCommand);
           	if (downgradeCommand != null) {
				CancelCommand(m_SelectedCommand);
				StartRecordCommandOnPlayer(downgradeCommand, m_SelectedPlayer);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Going to shoot remembers the current command's prefab and restarts recording as the base
	/// shoot. Going back restores that prefab once and forgets it; if none was remembered, the
	/// shoot is only cancelled and nothing is left recording.
	/// </summary>
	private void ReplaceSelectedCommand(bool replaceWithShoot) {
		if (replaceWithShoot) {
			m_PreviousCommandType = GetCommandType(m_SelectedCommand);
			CancelCommand(m_SelectedCommand);
			StartRecordCommandOnPlayer(m_ShootCommands[0], m_SelectedPlayer);
		} else {
			if (m_SelectedCommand is CommandShoot) {
				CancelCommand(m_SelectedCommand);
		
				if (m_PreviousCommandType != null) {
					StartRecordCommandOnPlayer(m_PreviousCommandType, m_SelectedPlayer);
					m_PreviousCommandType = null;
				}
			}
		}
	}

	/// <summary>
	/// Returns the first sphere-cast hit on the Characters layer that both has a Player component
	/// and is tagged Player.
	/// </summary>
	private Player GetOverPlayer() {
		int rayCastMask = 1 << LayerMask.NameToLayer("Characters");
		RaycastHit[] hits = GetOverHits(rayCastMask);
		foreach (RaycastHit hit in hits) {
			GameObject hitObject = hit.collider.gameObject;
			if (hitObject) {
				Player player = hitObject.GetComponent<Player>();
				if (player && hitObject.tag == "Player") {
					return player;
				}
			}
		}
		return null;
	}

	private GameObject GetOver() {
		return GetOver(-1);
	}

	public GameObject GetOver(int rayCastMask) {
		RaycastHit[] hits = GetOverHits(rayCastMask);
		
		if (hits.Length > 0) {
			return hits[0].collider.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Casts a sphere of radius 1 with unlimited range along the camera ray through the mouse
	/// position; a mask of -1 hits every layer.
	/// </summary>
	public RaycastHit[] GetOverHits(int rayCastMask) {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.SphereCastAll(ray.origin, 1.0f, ray.direction, Mathf.Infinity, rayCastMask);
		return hits;
	}

	/// <summary>
	/// While the multi-touch check is true, a press is handled as a release, so no command starts
	/// from it.
	/// </summary>
	private void OnPress(bool isDown){
		// Fix so that destroying commands doesnt cause you to start new commands through OnDrag
		if (isDown && m_MultiTouch.Check()){
			isDown = false;
		}
		UpdateTurnBasedTapControlScheme(isDown);
	}

	/// <summary>
	/// A drag can only start a shoot command, because the filter passed here drops any other type,
	/// and it starts nothing within 1.5 s of a cancelled shoot.
	/// </summary>
	private void OnDrag(){
		if (!m_MultiTouch.Check() && (Time.realtimeSinceStartup - CommandShoot.timeCancelled > 1.5f)){
			UpdateTurnBasedTapControlScheme(true, Command.BaseType.Shoot);
		}
	}

	/// <summary>
	/// Acts only while recording with no command in progress. A press over the goal while the ball
	/// carrier can still act selects the carrier and either shoots at once or starts a shoot.
	/// Otherwise, a press on an available player starts a run, and a press elsewhere with an
	/// available carrier starts a pass from the carrier.
	/// </summary>
	private void UpdateTurnBasedTapControlScheme(bool buttonDown, Command.BaseType filterType = Command.BaseType.None) {
		if (!m_IsRecording){
			return;
		}
		if (buttonDown){
			m_CurrentTap = Tap.SingleHold;
			m_StartInputPosition = Input.mousePosition;
		} else {
			m_CurrentTap = Tap.None;
		}

		if (m_SelectedCommand == null && m_CurrentTap != Tap.None && m_CurrentTap != Tap.Single && m_CurrentTap != Tap.Double) {
			Command newCommand = null;
			Player player = GetOverPlayer();

			switch(m_CurrentTap){
			case Tap.SingleClick:
				if (player) {
					if (CanSelectPlayer(player)) {
						SelectPlayer(player);
					}
				} else {
					GameObject goal = GetOver(1 << LayerMask.NameToLayer("Goal"));
					if (goal) {
						if (FBGameManager.instance.shootInPlayPhase){
							Shoot();
						}
					} else {
						SelectPlayer(null);
					}
				}
				break;
			case Tap.DoubleClick:
				if (player && CanSelectPlayer(player)) {
					newCommand = m_WaitCommand;
					SelectPlayer(player);
				}
				break;
			case Tap.SingleHold:
				bool canShoot = GetOver(1 << LayerMask.NameToLayer("Goal")) != null;
				Player attachedPlayer = Ball.instance.GetAttachedCharacter() as Player;
				bool ballAttachedToPlayer = attachedPlayer != null && CanSelectPlayer(attachedPlayer);
				if (canShoot && ballAttachedToPlayer) {
					SelectPlayer(attachedPlayer);
					if (FBGameManager.instance.shootInPlayPhase){
						Shoot();
					} else {
						newCommand = GetAvailableCommand(Command.BaseType.Shoot);
					}
				} else if (player) {
					if (CanSelectPlayer(player)) {
						newCommand = GetAvailableCommand(Command.BaseType.Run);
						SelectPlayer(player);
					}
				} else if (ballAttachedToPlayer) {
					SelectPlayer(attachedPlayer); // use this player instead
					newCommand = GetAvailableCommand(Command.BaseType.Pass);
				}

				break;
			case Tap.DoubleHold:
				break;
			}

			if (newCommand != null) {
				// A command rejected by the filter is not started, but any selection change made
				// in the switch above stays.
				if (filterType != Command.BaseType.None) {
					if (newCommand.baseType != filterType) {
						return;
					}
				}
				StartRecordCommandOnPlayer(newCommand, m_SelectedPlayer);
			}
		}
	}


	/// <summary>
	/// A player can be chosen for a new command only while still in this turn's available list.
	/// </summary>
	private bool CanSelectPlayer(Player player) {
		return m_AvailablePlayers.Contains(player);
	}

	public bool PlayerRecordedCommandThisTurn(Player player) {
		return !m_AvailablePlayers.Contains(player);
	}

	/// <summary>
	/// Maps a live command back to its prefab by concrete type; returns null if no prefab of its
	/// base type matches.
	/// </summary>
	public Command GetCommandType(Command command){
		System.Type type = command.GetType();
		Command[] commandOfBaseType = m_Commands[command.baseType];
		foreach(Command c in commandOfBaseType){
			if(c.GetType() == type)
				return c;
		}
		return null;
	}

	/// <summary>
	/// Instantiates the prefab at the player and starts recording from the pitch point under the
	/// last press, or from the player's position when the ray misses the Pitch layer.
	/// </summary>
	private Command StartNewRecordCommand(Command command, Player player) {
		Command newCommand = Instantiate(command, player.transform.position, player.transform.rotation) as Command;
		newCommand.player = player;

		Vector3 position = player.transform.position;
		Ray ray = Camera.main.ScreenPointToRay(m_StartInputPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Pitch"))) {
			position = hit.point;
		}
		newCommand.StartRecord(position);
		player.recordingCommand = newCommand;

		return newCommand;
	}

	/// <summary>
	/// A running preview has its timing retro-fitted and stops counting as a preview before the new
	/// command is selected; the tap is reset so the same press does not start another command.
	/// </summary>
	private void StartRecordCommandOnPlayer(Command command, Player player) {
		if (m_PreviewCommand) {
			m_PreviewCommand.RetroFitTime();
			m_PreviewCommand = null;
		}

		m_SelectedCommand = StartNewRecordCommand(command, player);
		SelectPlayer(player);
		m_CurrentTap = Tap.None;
	}

	/// <summary>
	/// Starts a type's base command for any player without selecting or tracking it and without
	/// checking budget or restrictions; the caller owns the returned command.
	/// </summary>
	public Command StartRecordCommand(Command.BaseType type, Player player) {
		Command command = m_Commands[type][0];
		if (command != null) {
			Command newCommand = StartNewRecordCommand(command, player);
			return newCommand;
		}
		return null;
	}

	private Command GetAvailableCommand(Command.BaseType type) {
		if(m_CommandsAvailable[type] > 0 && !m_RestrictedCommands.Contains(type)) {
			return m_Commands[type][0];
		}
		return null;
	}

	/// <summary>
	/// Sums the remaining budgets, counting negatives as zero. Example: Run 0, Pass 1, Shoot -1
	/// gives 1.
	/// </summary>
	private int TotalCommandsLeft() {
		int count = 0;
		foreach (KeyValuePair<Command.BaseType, int> pair in m_CommandsAvailable) {
			count += Mathf.Max(pair.Value, 0);
		}
		return count;
	}

	/// <summary>
	/// Only each type's base prefab is checked when deciding whether anyone left can still act.
	/// </summary>
	private bool ValidCommandsLeftInTurn(){
		// for each command type
		foreach (KeyValuePair<Command.BaseType, Command[]> pair in m_Commands) {
			// does the player have that command avaliable (at the base level)
			if (m_CommandsAvailable[pair.Key] > 0) {
				// can any of the remaining players use that command
				foreach(Player player in m_AvailablePlayers)
					if (pair.Value[0].CanBeUsedBy(player))
						return true;
			}
		}
		return false;
	}

	public int CommandsLeft(Command command){
		return m_CommandsAvailable[command.baseType];
	}

	/// <summary>
	/// A player is highlighted when at least one type with budget left has a base command that
	/// player can use.
	/// </summary>
	private void SetValidPlayerHighlights() {
		foreach(Player player in m_AvailablePlayers)
		{
			bool isHighlighted = false;

			foreach (KeyValuePair<Command.BaseType, Command[]> pair in m_Commands) {
				if (m_CommandsAvailable[pair.Key] > 0 && pair.Value[0].CanBeUsedBy(player)) {
					isHighlighted = true;
					break;
				}
			}

			player.SetHighlight(isHighlighted);
		}
	}

	/// <summary>
	/// Stops accepting input and commits any command still recording, spending its budget but
	/// adding no undo entry and firing no recorded event.
	/// </summary>
	public void FinishRecording() {
		m_IsRecording = false;
		if (m_SelectedCommand) {
			m_CommandsAvailable[m_SelectedCommand.baseType]--;
			m_SelectedCommand.EndRecord(previewMode: false);
			m_SelectedPlayer.recordingCommand = null;
			m_SelectedPlayer.AddCommand(m_SelectedCommand);
			m_SelectedCommand = null;
		}
	}

	/// <summary>
	/// Null is allowed and clears the selection; the camera only retargets for a real player.
	/// </summary>
	private void SelectPlayer(Player player) {
		m_SelectedPlayer = player;

		if (player) {
			CameraAnimate camera = Camera.main.GetComponent<CameraScroll>();
			if (camera) {
				camera.UpdateLookTarget(m_SelectedPlayer.gameObject);
			}
		}
	}

	public bool HasCommandsToUndo() {
		return m_UndoStack.Count > 0;
	}

	private void DebugLogUndoStack() {
		// debug out the stack
		string debug = "UndoStack: ";
		foreach (Player player in m_UndoStack) {
			Command command = player.LastCommand();
			debug += player.name + "(" + command.name + ")";
			debug += ", ";
		}
		Debug.Log(debug);
	}

	/// <summary>
	/// Undoes one player action. It first pops every opponent command on top of the stack, which
	/// also empties the available list. Next it pops wait fillers and returns those players to the
	/// list. Finally it pops one real command, refunds its budget and makes its player available
	/// and selected. OnUndoEnd runs as that undo's callback, or right away if no real command was
	/// found.
	/// </summary>
	public bool UndoLastRecordedCommand() {
		if (!HasCommandsToUndo()) {
			return false;
		}

		m_Undoing = true;

		// pop off any opponent commands
		bool cancelledOpponentCommands = false;
		while (m_UndoStack.Count > 0 && m_UndoStack.Peek() is GridOpponent) {
			Player player = m_UndoStack.Pop();
			player.UndoLastCommand(null);
			cancelledOpponentCommands = true;
		}

		if (cancelledOpponentCommands) {
			m_AvailablePlayers.Clear();
		}

		// pop off any wait commands
		while(m_UndoStack.Count > 0 && m_UndoStack.Peek().LastCommand() is CommandWait) {
			Player player = m_UndoStack.Pop();
			player.UndoLastCommand(null);
			m_AvailablePlayers.Add(player);
		}

		if (m_UndoStack.Count > 0 && !(m_UndoStack.Peek() is GridOpponent)) {
			Player lastPlayer = m_UndoStack.Pop();
			Command.BaseType type = lastPlayer.UndoLastCommand(OnUndoEnd);
			m_CommandsAvailable[type]++;
			m_AvailablePlayers.Add(lastPlayer);
			SelectPlayer(lastPlayer);
			Grid.instance.ShowAllMoves(false);
		} else {
			OnUndoEnd();
		}
		return true;
	}

	/// <summary>
	/// Clears the undo flag, shows run moves again, and shows GridAI reactions again for the
	/// command now on top of the stack when its owner is not a GridOpponent.
	/// </summary>
	private void OnUndoEnd() {
		m_Undoing = false;
		
		// bring back run moves from floating destroyed balls
		Grid.instance.ShowMoves(GridMove.Type.Run, true);

		if (m_UndoStack.Count > 0) {
			Player lastPlayerInStack = m_UndoStack.Peek();
			if (lastPlayerInStack != null && !(lastPlayerInStack is GridOpponent)) {
				Command command = lastPlayerInStack.LastCommand();
				if (command != null) {
					GridAI.ShowReactions(command, lastPlayerInStack);
				}
			}

		}
	}

	/// <summary>
	/// Restrictions only block starting new commands through GetAvailableCommand; budgets are left
	/// untouched.
	/// </summary>
	public void RestrictCommand(Command.BaseType command) {
		m_RestrictedCommands.Add(command);
	}

	public void AllowCommand(Command.BaseType command) {
		m_RestrictedCommands.Remove(command);
	}

	void OnApplicationPause(bool paused) {
		Debug.Log("App paused: " + paused);
		if (paused) {
			OnLostFocus();
		}
	}

	void OnApplicationFocus(bool hasFocus) {
		Debug.Log("App focus: " + hasFocus);
		if (!hasFocus) {
			OnLostFocus();
		}
	}

	/// <summary>
	/// Pausing or losing focus cancels the command in progress as a user cancel would, firing
	/// onCommandCancelled and spending no budget.
	/// </summary>
	void OnLostFocus() {
		if (m_SelectedPlayer != null && m_SelectedCommand != null) {
			Debug.Log("Cancelling command " + m_SelectedCommand.name + " due to focus lost.");
			onCommandCancelled(m_SelectedCommand);
			CancelCommand(m_SelectedCommand);
			m_SelectedCommand = null;
		}
	}	
}
