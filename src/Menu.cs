/*
 * Builds the menu state tree at start from the child objects of the initial MenuState, then enters
 * that state. Each state change is written to App.instance.menuStateID before the base state
 * machine handles it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Menu : StateMachine
{
	public Menu () {
	
	}

	protected override void Start () {
		base.Start();
		
		// Setting stateMachine also resets the MenuState ID counter to zero.
		MenuState.stateMachine = this; 		// keep a reference to our state object
		MenuState.m_Buttons = GetComponent<Buttonator>();			// keep a reference to the button panel configurator

		MenuState initialState = GetComponent<MenuState>();
		MakeStates(initialState);

		SetState(initialState.ID);
	}

	public override void SetState(int newStateID) {
		App.instance.menuStateID = newStateID;
		base.SetState(newStateID);
	}


	private void MakeStates(MenuState parent) {
		// Create all the states.
		MenuState state;

		// order by name.
		IList<GameObject> childObjects = new List<GameObject>();
		foreach ( Transform child in parent.transform ) { 
			childObjects.Add(child.gameObject);
		}
		// Sorting by object name fixes the order in which children are added to each state.
		childObjects = childObjects.OrderBy(go => go.name).ToList();
	
		foreach (GameObject child in childObjects) {
			state = child.GetComponent<MenuState>();
			if ( state ) {
				AddNode(ref state, ref parent);
				MakeStates(state);
			}
		}
	}

	private void AddNode(ref MenuState newState, ref MenuState parent) {
		newState.parent = parent;
		// Children are keyed by label, so a sibling with the same label replaces the earlier one.
		parent.children[newState.label] = newState;
	}
}
