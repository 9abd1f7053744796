/*
 * Shows each configured GUI element only in the game flow states listed for it, rechecking every
 * element whenever the game manager reports a state change.
 */
using UnityEngine;

public class StaticGUI : MonoBehaviour {

	[System.Serializable]
	public class GUIState
	{
		public GameObject m_Element;
		public GameFlow.State[] m_StatesActive;
	}
	
	public GUIState[] m_GUIElements;
	
	void Start () {
		FBGameManager.instance.events.onGameFlowStateChange += OnStateChange;
	}
	
	void OnDestroy () {
		FBGameManager.instance.events.onGameFlowStateChange -= OnStateChange;
	}
	
	void Update () {
	
	}

	void OnStateChange(GameEvents.Args args)
	{
		// The new state arrives as the event's integer field.
		GameFlow.State state = (GameFlow.State)args.integer;

		foreach (GUIState guiState in m_GUIElements )
		{
			// An element whose list is empty is always hidden.
			bool isActive = ( System.Array.IndexOf( guiState.m_StatesActive, state ) != -1 );
			guiState.m_Element.SetActiveRecursively( isActive );
		}
	}
}
