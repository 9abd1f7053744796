/*
 * Base state component. An ID of -1 means unset, and UpdateState returning -1 means stay in the
 * current state.
 */
using UnityEngine;

public class State : MonoBehaviour {
	
	protected int m_ID = -1;
	
	public int ID { get { return m_ID; } }
	
	public virtual void Begin(int prevState) {}
	public virtual int UpdateState() { return -1; }
	public virtual void End(int nextState) {}
	
}
