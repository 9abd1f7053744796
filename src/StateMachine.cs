/*
 * Runs integer-keyed State components found among its children. Start registers each one by ID,
 * Update polls the current state and switches when it returns a non-negative ID, and SetState ends
 * the old state before beginning the new one. An ID of -1 means no state is active yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateMachine : MonoBehaviour 
{
	// List of states
	private Dictionary<int, State> m_States;

	// Current state
	protected int 			m_CurrentStateID;

	protected virtual void Start()
	{
		// Initialise state list
		m_States = new Dictionary<int, State>();
		m_CurrentStateID = -1;

		// Find child states in hierachy
		State[] childStates = GetComponentsInChildren<State>();
		// Dictionary.Add throws on a duplicate ID, so two child states with the same ID fail here.
		foreach(State st in childStates)
			AddState(st);
	}

	protected virtual void Update()
	{
		// Update current state if it is valid
		if(m_CurrentStateID >= 0)
		{
			int nextState = m_States[m_CurrentStateID].UpdateState();

			if(nextState >= 0)
			{
				SetState(nextState);
			}
		}
	}

	public virtual void SetState(int newStateID)
	{
		// An unregistered ID throws here, before the current state is ended, so a failed
		// transition leaves the machine unchanged.
		if(m_States.ContainsKey(newStateID))
		{
			if(m_CurrentStateID >= 0)
				m_States[m_CurrentStateID].End(newStateID);
			
			int prevStateID = m_CurrentStateID;
			
			m_CurrentStateID = newStateID;
			
			m_States[newStateID].Begin(prevStateID);
		}
		else
			throw new KeyNotFoundException("State with id " + newStateID + " does not exist!");
	}

	public void AddState(State state)
	{
		m_States.Add(state.ID, state);
	}
	
	public void RemoveState(State state)
	{
		m_States.Remove(state.ID);
	}
	
	public State CurrentState()
	{
		return m_States[m_CurrentStateID];
	}

}
