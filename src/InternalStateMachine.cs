using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// T must be an enum. Its default value means "no state" and is never registered, so it never runs
/// begin, update or end.
/// </summary>
public class InternalStateMachine<T> : MonoBehaviour where T : IComparable
{
    /// <summary>
	/// List of states
	/// </summary>
	private Dictionary<T, SingleState> m_States;

	/// <summary>
	/// The identifier for the current state
	/// </summary>
	protected T m_CurrentStateID;
	
    /// <summary> Gets a value indicating whether there is a valid state active .</summary>
    /// <value> <c>true</c> if this instance has a valid state; otherwise, <c>false</c>.</value>
    public bool hasValidState { get { return !m_CurrentStateID.Equals(default(T)); } }

    /// <summary>Gets the current state</summary>
    /// <value>The current state</value>
    public SingleState currentState { get { return hasValidState ? m_States[m_CurrentStateID] : null; } }

    /// <summary>
	/// Straight initialisation, nothing fancy.
	/// </summary>
	protected virtual void Awake()
	{
		m_States		= new Dictionary<T, SingleState>();
		m_CurrentStateID= default(T);

        if (typeof(T).IsEnum)
        {
            foreach (T val in Enum.GetValues(typeof(T)))
            {
                // Enum.GetValues lists only named members; if the enum has no zero member, nothing
                // is skipped.
                if (val.Equals(default(T))) continue; // Leave out default

                AddState(val, null, null, null);
            }
        }
        else
        {
            // With no enum, no states exist and every SetState throws.
            Debug.LogError("Generic parameter to InternalStatemachine is not an Enum!");
        }
    }
	
	/// <summary>
	/// Transitions the state machine to a different state if the current state's update call has returned a valid state id
	/// </summary>
	protected virtual void Update()
	{
		// Update current state if it is valid
		if(!m_CurrentStateID.Equals(default(T)))
		{
			// The update function names the next state; returning the current id or default keeps
			// the state.
			T id = currentState.update();

			if(!id.Equals(m_CurrentStateID)) // If the update state id is different from the current state id then we ought to change state
			{
				if(!id.Equals(default(T))) // Check if update state id is valid
					SetState(id); // Transition
			}
		}
    }

    /// <summary>
    /// Adds the state. (with pre-created functions) 
    /// If any of the given functions are null then dummy functions will be assigned
    /// </summary>
    /// <param name="id">The state's identifier</param>
    /// <param name="beginFunc">The begin function.</param>
    /// <param name="updateFunc">The update function.</param>
    /// <param name="endFunc">The end function.</param>
    private void AddState(T id, Action<T> beginFunc = null, Func<T> updateFunc = null, Action<T> endFunc = null)
    {
        SingleState state = new SingleState(id, beginFunc, updateFunc, endFunc);
        AddState(state);
    }

	/// <summary>
	/// Adds a state to the Statemachine
	/// </summary>
	/// <param name="state">The state</param>
	private void AddState(SingleState state)
	{
		// Dictionary.Add throws on a duplicate id.
		m_States.Add(state.id, state);
	}
	
	/// <summary>
	/// Removes a state from the Statemachine
	/// </summary>
	/// <param name="state">The state</param>
	private void RemoveState(SingleState state)
	{
		m_States.Remove(state.id);
	}
	
	/// <summary>
	/// Transition to a new state with the given ID
	/// </summary>
    /// <param name="newStateID">The new state's identifier</param>
	public virtual void SetState(T newStateID)
	{
		// Unknown ids throw KeyNotFoundException rather than being ignored.
		if(m_States.ContainsKey(newStateID))
		{
			// End runs while m_CurrentStateID still names the old state, and receives the new id.
			if(!m_CurrentStateID.Equals(default(T))) // Executes on all state changes except the very first one
				m_States[m_CurrentStateID].end(newStateID); // Only execute the end functiun if the current state is valid
			
			T prevStateID = m_CurrentStateID;
			
			m_CurrentStateID = newStateID;
			
			// Begin gets the previous id, which is default on the first transition. Passing the
			// current id runs end and begin again.
			m_States[newStateID].begin(prevStateID);
		}
		else
			throw new KeyNotFoundException("State with id " + newStateID + " does not exist!");
	}



    /// <summary>
    /// Additionally assign methods for the state with the given id
    /// </summary>
    /// <param name="stateId">The state's identifier</param>
    /// <param name="beginFunc">(optional) The begin function</param>
    /// <param name="updateFunc">(optional) The update function</param>
    /// <param name="endFunc">(optional) The end function</param>
    public void AddStateFunctions(T stateId, Action<T> beginFunc = null, Func<T> updateFunc = null, Action<T> endFunc = null)
    {
        // Unknown ids are ignored silently here, unlike in SetState.
        if (m_States.ContainsKey(stateId))
        {
            // Functions are added to those already there; nothing here removes them.
            m_States[stateId].AddFunctions(beginFunc, updateFunc, endFunc);
        }
    }

	

	/// <summary>
	/// Stores a state, functions that may be executed and an identifier
	/// </summary>
    public class SingleState
    {
        /// <summary>
        /// The state's identifier
        /// </summary>
        private T m_Id; 

        /// <summary>
        /// Gets the state's identifier
        /// </summary>
        /// <value>The identifier</value>
        public T id { get { return m_Id; } }
        

        /// <summary>
        /// Gets the begin function (may not be null, but the function itself may be empty)
        /// </summary>
        /// <value>The begin function</value>
        public Action<T> begin { get { return m_BeginFunc; } }

        /// <summary>
        /// Gets the update function (may not be null, but the function itself may be empty)
        /// </summary>
        /// <value>The update function</value>
        public Func<T> update { get { return m_UpdateFunc; } }

        /// <summary>
        /// Gets the end function (may not be null, but the function itself may be empty)
        /// </summary>
        /// <value>The end function</value>
        public Action<T> end { get { return m_EndFunc; } }


        /// <summary>
        /// Called when the state is assigned, 
        /// Copies the given function pointers and assignes dummy functions where there is no valid pointer given
        /// </summary>
        /// <param name="beginFunc">The begin function.</param>
        /// <param name="updateFunc">The update function.</param>
        /// <param name="endFunc">The end function.</param>
        public SingleState(T id, Action<T> beginFunc, Func<T> updateFunc, Action<T> endFunc)
        {
            m_Id = id;
            
            // Field initialisers run before this body, so += null keeps the empty delegate and no
            // function is ever null.
            m_BeginFunc += beginFunc;
            m_UpdateFunc+= updateFunc;
            m_EndFunc   += endFunc;
        }


        private Action<T> m_BeginFunc   = delegate{};
        /// <summary>
        /// With several update functions chained, only the last one's return value is used, so the
        /// latest added decides the next state.
        /// </summary>
        private Func<T>   m_UpdateFunc  = delegate{ return default(T);};
        private Action<T> m_EndFunc     = delegate{};


        /// <summary>
        /// Additionally assign methods for the state
        /// </summary>
        /// <param name="beginFunc">(optional) The begin function</param>
        /// <param name="updateFunc">(optional) The update function</param>
        /// <param name="endFunc">(optional) The end function</param>
        public void AddFunctions(Action<T> beginFunc = null, Func<T> updateFunc = null, Action<T> endFunc = null)
        {
            m_BeginFunc     += beginFunc;
            m_UpdateFunc    += updateFunc;
            m_EndFunc       += endFunc;
        }
    }
}
