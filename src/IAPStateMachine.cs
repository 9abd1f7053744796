/*
 * Gives the base StateMachine named integer states and enters Idle after base.Start has registered
 * the child states.
 */
using UnityEngine;

public class IAPStateMachine : StateMachine {

	public enum State {
		LoadingContent = 0,
		Ready,
		PurchaseInProgress,
		NetworkError,
		ParentalMode,
		PurchaseFailed,
		Idle
	}

	#region MonoBehaviour
    public State currentState { get { return (State)m_CurrentStateID; } }

	protected override void Start()
	{
		base.Start();
        SetState((int)State.Idle);
	}
	
	#endregion
}
