/*
 * Flow state for the end movie; it never requests a transition itself.
 */
using UnityEngine;

public class StateEndMovie : StateGameFlow {
	
	public StateEndMovie()
	{
		m_ID = (int)GameFlow.State.EndMovie;	
	}
}
