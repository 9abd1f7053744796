/*
 * Lazily built single holder of the level list and the menu state. levels hands out the live
 * Levels list, so callers can add scenes to it directly.
 */
using System.Collections.Generic;

public class App
{
	private static App m_Instance;
	Levels m_Levels;

	public int 	 menuStateID;
	public bool  muted;
	public float fps;


	protected App()
	{
		m_Levels    = new Levels();
		menuStateID = -1;
		muted       = false;
	}

	public Levels level {
		get { return m_Levels; }
	}

	public IList<Levels.Scene> levels {
		get { return m_Levels.list; }
	}

	public static App instance {
		get { if (m_Instance == null) { m_Instance = new App(); } return m_Instance; }
	}


}
