using UnityEngine;

public class RewardTroughBall : FBReward
{
	Player m_Passer;
	bool m_PassMade;
	
	public override void Awake()
	{
		base.Awake();
		FBGameManager.instance.events.onGameFlowStateChange += OnStateChange;
		// Three steps: "PassMade", "PassReceived" and "Scored".
		m_StepsToComplete = 2+1;
		m_PassMade = false;// not really neccessary but it is a just failsafe
		m_Passer = null;// -------"-----------"----------
	}
	
	public void OnPassMade( GameEvents.Args args ) {
		Player player = args.player;
		CommandPass passCommand = player.currentCommand as CommandPass;
		if (passCommand == null) {
			Debug.LogError ("Last command was not a pass");
			return;
		}
		
		int opponentsAheadOfPasser = NumOpponentsInFront (player.transform.position);
		int opponentsAheadOfTarget = NumOpponentsInFront (passCommand.targetPosition);
		
		// The pass must clear at least two opponents. For example, 4 in front of the passer and 2
		// in front of the target gives 2 ≤ 2, which counts.
		if (opponentsAheadOfTarget <= opponentsAheadOfPasser - 2) {
			m_PassMade = true;
			AddProgress ("PassMade");
			m_Passer = args.player;
		}
	}
	
	public void OnBallAttach( GameEvents.Args args ) {
		// Only the first attach after a qualifying pass is checked. The flag is then cleared either
		// way.
		if (!m_PassMade) { return; }
		Player attacher = args.other_player;
		m_PassMade = false;
		if (m_Passer == attacher) {
			AddProgress ("PassReceived");
		}
	}
	
	/// <summary>
	/// Counts GridOpponents, excluding goalkeepers, whose x is greater than the given position.
	/// </summary>
	int NumOpponentsInFront(Vector3 playerPos) {
		int count = 0;
		foreach (var c in Character.opponents) {
			var gridOpponent = c as GridOpponent;
			var goalkeeper = c as Goalkeeper;
			bool infront = c.transform.position.x > playerPos.x;
			// The Unity component check is false for a null or destroyed object.
			if (gridOpponent && infront && goalkeeper == null) {
				count++;
			}
		}
		return count;
	}

	void OnStateChange (GameEvents.Args args)
	{
		// Handlers are taken off first, so each is on once however often the Play state is entered.
		if (args.integer == (int)GameFlow.State.Play) {
			RemoveHandlers();
			FBGameManager.instance.events.onPassMade += OnPassMade;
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
		FBGameManager.instance.events.onBallAttach -= OnBallAttach;
		FBGameManager.instance.events.onBallTriggerEnter -= OnBallTriggerEnter;
	}
}
