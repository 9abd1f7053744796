using UnityEngine;

public class RewardOneTwo : FBReward
{
	Player m_One;
	Player m_Two;
	
	public override void Awake()
	{
		base.Awake();
		// Pass, run and attach handlers are added when the Play state is entered (once, however
		// often it is entered), and removed in OnDestroy.
		FBGameManager.instance.events.onGameFlowStateChange += OnStateChange;
		m_StepsToComplete = 2;
		
		m_One = null;
		m_Two = null;
	}
	
	/// <summary>
	/// A new first passer is taken only when none is pending.
	/// </summary>
	public void OnPassMade( GameEvents.Args args ) {
		if (m_One == null) {
			m_One = args.player;
			m_Two = null;
		}
	}
	
	public void OnRunMade( GameEvents.Args args ) {
		// If the receiver runs instead of returning the ball, the one-two is dropped and its step
		// withdrawn.
		if (args.player == m_Two) {
			m_One = null;
			m_Two = null;
			RemoveProgress("PassReceived");
		}
	}
	
	/// <summary>
	/// One passes to Two, and Two gives the ball back to One. Otherwise the last receiver becomes
	/// the new passer.
	/// </summary>
	public void OnBallAttach( GameEvents.Args args ) {
		Player attacher = args.player;
		
		// Handle a 1-2
		if (m_Two != null && m_One == attacher && m_One != m_Two) {
			AddProgress("PassReceived");
		}
		// Otherwise re-order this 1-2 completion
		else if (m_Two != null) {
			m_One = m_Two;
			m_Two = null;
		}
		// There is no way for a 1-2 to be completed if we haven't made a pass
		if (m_One != null) {
			m_Two = attacher;
		}
	}
	
	void OnStateChange (GameEvents.Args args)
	{
		if (args.integer == (int)GameFlow.State.Play) {
			m_One = null;
			m_Two = null;
			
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
