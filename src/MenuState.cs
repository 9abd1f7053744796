using UnityEngine;
using System.Collections.Generic;

public class MenuState : State
{	
	private static int next_ID = 0;

	public string						m_Label; 	// Just in case we want a differnt name to display.
	public bool							m_Active; 	// false == button greyed out / disabled
	public int							m_Columns; 	// how many columns do we want to show.
	public Dictionary<string, MenuState> children;
	public MenuState 					parent;

	public static Buttonator 			m_Buttons;		// This object handles creating buttons.
	
	private static Menu 				m_StateMachine; // hack reference used by the buttons to trigger the next state. set in Startup code. - 

	public string label { get{ return m_Label;} }

	public static Menu stateMachine {
		get { return m_StateMachine; } 
		// Resets the ID counter as well as storing the machine.
		set { next_ID  = 0; m_StateMachine = value; }
	} 

	/// <summary>
	/// IDs follow Awake order from a static counter and are unique only until it is reset.
	/// </summary>
	public virtual void Awake() {
		m_ID = next_ID;
		next_ID++;
		children = new Dictionary<string, MenuState>();
	}

	public override void Begin (int prevState) {
		// Rows are one more than children to leave room for the back button.
		m_Buttons.Reset(children.Count + 1, m_Columns, 0.9f);  // Add 1 for the BACK button

		foreach ( string label in children.Keys ) {
			// Copy taken so each button's callback keeps its own key rather than the loop
			// variable.
			string key = label;
			m_Buttons.AddNextButton(label, () => { 
				m_StateMachine.SetState(children[key].ID);
			}, children[label].m_Active);
		}

		UpdateBackButton();
	}

	public void UpdateBackButton() {
		// The root has no parent to return to, so its back button is hidden.
		if (parent == null /*is root state*/) {
			// kludge to make buttons centered
			m_Buttons.SetBackVisible(false);
		}
		else {
			m_Buttons.SetBackVisible(true);
			// parent is read at click time, not when the action is set.
			m_Buttons.SetBackAction(() => m_StateMachine.SetState(parent.ID));
		}
	}	

	public override int UpdateState() {
 		return base.UpdateState();
	}
}
