/*
 * Holds states keyed by their ID and drives one of them each tick: Update asks the current state
 * for a next ID, and any non-negative result switches state through SetState, which calls End on
 * the old state and Begin on the new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class FBStateMachine
{
	private Dictionary<int, FBState> m_States;
	private int m_CurrentStateID;
	
	public FBStateMachine()
	{
		m_States = new Dictionary<int, FBState>();
		m_CurrentStateID = -1;
	}
	
	public void AddState(FBState state)
	{
		m_States.Add(state.ID, state);
		// The first state added becomes current and begins at once, before any Update runs.
		if ( m_CurrentStateID < 0 )
		{
			m_CurrentStateID = state.ID;
			m_States[state.ID].Begin();
		}
	}
	
	public void RemoveState(FBState state)
	{
		m_States.Remove(state.ID);
	}
	
	public FBState CurrentState()
	{
		return m_States[m_CurrentStateID];
	}
	
	public FBState GetState(int stateID)
	{
		return m_States[stateID];
	}
	
	public void Update()
	{
		if ( m_CurrentStateID >= 0 )
		{
			int newStateID = m_States[m_CurrentStateID].Update();
			if ( newStateID >= 0 )
			{
				SetState(newStateID);
			}
		}
	}
	
	public virtual FBState SetState(int newStateID)
	{
		if ( newStateID != m_CurrentStateID )
		{
			m_States[m_CurrentStateID].End();
			m_CurrentStateID = newStateID;
			m_States[newStateID].Begin();
		}
		return m_States[m_CurrentStateID];
	}
}
