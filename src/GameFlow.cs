/*
 * Scene component that runs the match as a state machine over the State values and routes game
 * events into it. The first instance to wake builds the machine with every state and becomes the
 * static instance; StateLoadLevel is added first, so it begins immediately. Later duplicates leave
 * m_StateMachine null and skip Update. LogGameEvent notifies listeners, records the event for
 * later states to read, and lets the current StateGameFlow request a transition.
 */
using UnityEngine;

public class GameFlow : MonoBehaviour {
	/// <summary>
	/// Values double as state IDs, since each state constructor casts its value to int, so order
	/// here sets the IDs, e.g. LoadLevel is 0.
	/// </summary>
	public enum State
	{
		LoadLevel,
        CostumeCamera,
		Reward,
		Intro,
		Record,
		RecordToPlay,
		Play,
        LevelEnd,
        Result,
		PlayToShoot,
		Shoot,
		RecordFailed,
		EndMovie,
	};

	public enum GameEvent
	{
		None,
		GoalScored,			// a goal was scored
		PossessionLost,		// the player lost the ball because being tackled
		BallIntercepted,	// the ball was intercepted by the opponent
		BallMissed,			// the ball missed the goal
	};

	public bool m_ShowGUI = true;

	private FBStateMachine m_StateMachine;
	private static GameFlow m_Instance = null;

	public delegate void GameFlowEventHandler(GameEvent gameEvent);
	public event GameFlowEventHandler onGameEvent;

	void Awake () 
	{
		if(m_Instance == null)
		{
			m_Instance = this;
			m_StateMachine = new FBStateMachine();
			m_StateMachine.AddState(new StateLoadLevel());
            m_StateMachine.AddState(new StateCostumeCamera());
			m_StateMachine.AddState(new StateReward());
			m_StateMachine.AddState(new StateIntro());
			m_StateMachine.AddState(new StateRecord());
			m_StateMachine.AddState(new StateRecordToPlay());
			m_StateMachine.AddState(new StatePlay());
            m_StateMachine.AddState(new StateLevelEnd());
            m_StateMachine.AddState(new StateResult());
			m_StateMachine.AddState(new StateRecordFailed());
			m_StateMachine.AddState(new StatePlayToShoot());
			m_StateMachine.AddState(new StateShoot());
			m_StateMachine.AddState(new StateEndMovie());
			m_LastGameEvent = GameEvent.None;

			// create game manager if not already created
			FBGameManager gameMgr = FBGameManager.instance;
			if (gameMgr == null) 
			{
				gameMgr = new FBGameManager();
			}
		}
	}

	void OnDestroy()
	{
		if(this == m_Instance)
		{
			m_Instance = null;
		}
	}
	
	void Update () 
	{
		// A duplicate has no state machine of its own.
		if (m_StateMachine != null)
		{
			m_StateMachine.Update();
		}
	}

	public void LogGameEvent(GameEvent gameEvent)
	{
		if (onGameEvent != null)
		{
			onGameEvent(gameEvent);
		}

		// Stored before asking the state, so a state entered by this transition, such as
		// StateLevelEnd, can read it in Begin.
		m_LastGameEvent = gameEvent;
		StateGameFlow gameFlow = m_StateMachine.CurrentState() as StateGameFlow;
		if (gameFlow != null)
		{
			int nextStateID = gameFlow.OnGameEvent(gameEvent);
			if (nextStateID != -1)
			{
				m_StateMachine.SetState(nextStateID);
			}
		}
	}

	public void ClearLastGameEvent()
	{
		m_LastGameEvent = GameFlow.GameEvent.None;
	}

	private GameEvent m_LastGameEvent;
	public GameEvent lastGameEvent{ get{ return m_LastGameEvent; } }

	public static GameFlow instance{ get{ return m_Instance; } }
}
