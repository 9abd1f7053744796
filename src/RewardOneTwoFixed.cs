/*
 * Follows a pass from one player to a second player and back, counting the first reception and the
 * return as separate steps. Entering the Play state clears the tracked players and re-adds the
 * pass, run, attach and trigger handlers. OnDestroy removes them.
 */
using UnityEngine;

public class RewardOneTwoFixed : FBReward
{
	Player m_One;
	Player m_Two;
	
	public override void Awake()
	{
		base.Awake();
		FBGameManager.instance.events.onGameFlowStateChange += OnStateChange;
		// PassReceived1, PassReceived2 and the base Scored step fill the name set to three.
		m_StepsToComplete = 3;
		
		m_One = null;
		m_Two = null;
	}
	
	public void OnPassMade( GameEvents.Args args ) {
		// Only a pass made while nobody is tracked starts the move, with the passer kept as m_One.
		if (m_One == null && m_Two == null) {
			m_One = args.player;
			Debug.Log(m_RewardName+": "+ m_One.name+ " has made the first pass");
		}
	}
	
	public void OnRunMade( GameEvents.Args args ) {
		// A run by the receiver before the ball comes back cancels the move and takes back the
		// first reception step.
		if (m_Two != null && args.player == m_Two) {
			Debug.Log(m_RewardName+": reset. "+m_Two.name+ " has made a run.");
			m_One = null;
			m_Two = null;
			RemoveProgress("PassReceived1");
		}
	}
	
	public void OnBallAttach( GameEvents.Args args ) {
		if (m_One == null) {
			return;
		}
		Player attacher = args.player;
		// For example, A passes, so m_One is A. B attaches, which adds PassReceived1 and sets
		// m_Two to B. A attaches, which adds PassReceived2. Any other attach while m_Two is set
		// changes nothing.
		if (m_One == attacher && m_Two != null) {
			AddProgress("PassReceived2");
		} else if(m_Two == null){
			AddProgress("PassReceived1");
			m_Two = attacher;
		}
	}
	
	void OnStateChange (GameEvents.Args args)
	{
		if (args.integer == (int)GameFlow.State.Play) {
			m_One = null;
			m_Two = null;
			// Taken off first, so each handler is on once however often the state is entered.
			RemoveHandlers();
			FBGameManager.instance.events.onPassMade += OnPassMade;
			FBGameManager.instance.events.onRunMade += OnRunMade;
			FBGameManager.instance.events.onBallAttach += OnBallAttach;
			FBGameManager.instance.events.onBallTriggerEnter += OnBallTriggerEnter;
		}
	}
	
	void OnDestroy ()
	{
		FBGameManager.instance.events.onGameFlowStateChange -= OnStateChange;
		RemoveHandlers();
	}
	
	void RemoveHandlers ()
	{
		FBGameManager.instance.events.onPassMade -= OnPassMade;
		FBGameManager.instance.events.onRunMade -= OnRunMade;
		FBGameManager.instance.events.onBallAttach -= OnBallAttach;
		FBGameManager.instance.events.onBallTriggerEnter -= OnBallTriggerEnter;
	}
}
