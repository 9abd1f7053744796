/*
 * Binds one IAPStateMachine.State value to a State component and shows or hides an optional UI
 * widget collection as that state begins and ends. Awake copies the enum into the ID before
 * StateMachine.Start registers child states by ID.
 */
using UnityEngine;

public class IAPState : State {
	public IAPStateMachine.State m_State;
	public UIWidgetCollection m_UI;
	
	#region State
	void Awake()
	{
		m_ID = (int)m_State;
	}
	
	/// <summary>
	/// Only a UI on a different object is hidden or shown, so this state's own GameObject is never
	/// deactivated.
	/// </summary>
	void Start()
	{
		// if UI is child hide
		if(m_UI && m_UI.gameObject != gameObject)
			m_UI.gameObject.SetActiveRecursively(false);
	}

	public override void Begin(int prevState)
	{
        base.Begin(prevState);

        Debug.Log("IAP State machine in state: " + (IAPStateMachine.State)m_ID);

	    // show ui
        if (m_UI && m_UI.gameObject != gameObject)
        {
            m_UI.m_ShowOnStart = true;
            m_UI.gameObject.SetActiveRecursively(true);
            m_UI.gameObject.SetUI(true);
        }
    }
	
	public override void End(int nextState)
	{
		// hide UI
		if(m_UI && m_UI.gameObject != gameObject)
		{
			m_UI.m_ShowOnStart = false;
			m_UI.gameObject.SetUI(false);
			m_UI.gameObject.SetActiveRecursively(false);
		}
	}
	#endregion

}
