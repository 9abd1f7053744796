/*
 * Picks the first startup step. The intro movie plays on the first start in this process, since
 * the flag is static. Later starts go to the menu, showing the last open page or the current
 * level's menu page.
 */
using UnityEngine;
using System.Linq;

public class StartupFlowStart : State
{
	StartupFlow.State m_NextState = StartupFlow.State.Loading;

	static bool m_FirstStart = true;

	void Awake()
	{
		m_ID = (int)StartupFlow.State.Start;
	}

	void Start()
	{
		Debug.Log("[STATE] "+StartupFlow.State.Start);

		// Needs a sibling state whose m_CurrentState is Menu.
		StartupFlowState menu = transform.parent.GetComponentsInChildren<StartupFlowState>().Where(st=>st.m_CurrentState == StartupFlow.State.Menu).First();

		if (m_FirstStart)
		{
			m_FirstStart = false;
			m_NextState = StartupFlow.State.IntroMovie;
		}
		else if (UIMenuPage.lastActive != null)
		{
			m_NextState = StartupFlow.State.Menu;
			menu.m_UI = UIMenuPage.GetLast();
		}
		else
		{
			string sceneName = FBGameManager.instance.currentLevel.sceneName;
			menu.m_UI = UIMenuPage.GetLevelMenuPage(sceneName);
			m_NextState = StartupFlow.State.Menu;
		}
	}

	public override int UpdateState()
	{
		return (int)m_NextState;
	}
}
