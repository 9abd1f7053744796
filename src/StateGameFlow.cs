/*
 * Base flow state: announces entry via OnGameFlowStateChange and ignores game events.
 */
using UnityEngine;

public class StateGameFlow : FBState
{
	public StateGameFlow()
	{
	}

	public virtual int OnGameEvent(GameFlow.GameEvent gameEvent)
	{
		return -1;
	}

	public override void Begin ()
	{
		FBGameManager.instance.events.OnGameFlowStateChange(ID);
	}
}
