/*
 * Base state whose ID starts at -1; Update returning -1 means no transition.
 */
using UnityEngine;

public class FBState
{
	protected int m_ID;
	public int ID{ get{ return m_ID; } }
	
	public FBState()
	{
		m_ID = -1;
	}
	
	public virtual void Begin()
	{
	}
	
	public virtual int Update()
	{
		return -1;
	}
	
	public virtual void End()
	{
	}
}
