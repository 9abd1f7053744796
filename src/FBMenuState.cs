using UnityEngine;
using System.Collections.Generic;

// NOTE: FBMenu states are in a tree hierarchy, where there is no actual 'root' state. Therefore, there is a 'null' state 
// which defines the top-level menu tree. (For users, this is 'Main' which leads to Play, Settings, etc)
public class FBMenuState : FBState{

	protected string m_Label;
	public string label{
		get{return m_Label;}
	}

	protected bool m_Active;
	public Dictionary <string, FBMenuState> children; 
	public FBMenuState parent;

	//Each state has level-width setting, which controls how many buttons appear on a single row
	protected int m_Columns;

	//Shared objects
	public static FBButtonator m_Buttons;	
	
	/// <summary>
	/// IDs follow construction order, and assigning stateMachine resets them to 0.
	/// </summary>
	private static int next_ID = 0;
	
	private static FBMenu.MenuStateMachine m_StateMachine;
	public static FBMenu.MenuStateMachine stateMachine{
		get{
			return m_StateMachine;
		}
		
		set{
			next_ID = 0;
			m_StateMachine = value;
		}
	}
	
	public FBMenuState(string label, bool active, int columns = 1){
		m_Label = label;
		m_Active = active;
		m_Columns = columns;
		
		//Assign unique ID to state
		m_ID = next_ID;
		next_ID++;
		
		//New states initialised with no child states
		children = new Dictionary <string, FBMenuState>();

		//Add new state into machine's state array at index equal to ID	
		m_StateMachine.AddState(this);
	}
	
	public override void Begin(){
		//Skip the 'null' state, as it does not correspond to an actual screen
		if(parent == null) return;
		
		//Update the buttonator
		m_Buttons.Reset(children.Count + 1, m_Columns);
		
		foreach (string childLabel in children.Keys)
		{ 
			// The key is copied so each lambda captures its own label. Older C# compilers share
			// the foreach variable across iterations.
			string key = childLabel;
			m_Buttons.AddNextButton(childLabel, ()=>{m_StateMachine.SetState(children[key].ID);}	, children[childLabel].m_Active); 
		}
		UpdateBackButton();
	}

	public void UpdateBackButton()
	{
		// Main's parent is the temporary root with ID 0, so Main shows no back button.
		if(parent.ID == 0)
		{
			//Back state is 'null' state - which does not exist
			m_Buttons.SetBackVisible(false);
		}
		else
		{
			m_Buttons.SetBackVisible(true);
			
			m_Buttons.SetBackAction(()=>{m_StateMachine.SetState(parent.ID);});
		}
	}

	public override int Update()
	{
		return base.Update();
	}
}
