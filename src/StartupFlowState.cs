/*
 * Startup state whose ID comes from m_CurrentState. It shows its UI on entry and hides it on exit.
 * It moves on at any key, or at once with no UI, except Menu, which returns -1.
 */
using UnityEngine;

public class StartupFlowState : State
{
	public StartupFlow.State m_CurrentState;
	public StartupFlow.State m_NextState;

	public UIWidgetCollection m_UI;

	void Awake()
	{
		m_ID = (int)m_CurrentState;
	}

	public override void Begin(int prevState)
	{
		base.Begin(prevState);
		if (m_UI)
		{
			m_UI.ShowUI();
		}
	}
	
	public override int UpdateState()
	{
		if (m_CurrentState == StartupFlow.State.Menu)
		{
			return -1;
		}

		return (int)(Input.anyKey || m_UI == null ? m_NextState : (StartupFlow.State)(-1));
	}

	public override void End(int nextState)
	{
		base.End(nextState);
		if (m_UI)
		{
			m_UI.HideUI();
		}
	}

}
