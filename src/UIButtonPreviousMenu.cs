/*
 * Returns to the page shown before the one holding this button. OnShow picks a candidate from
 * UIMenuPage's last or previous active name. OnClick shows that page, or m_FallBackMenu when no
 * candidate was stored or the page can't be found.
 */
using UnityEngine;
using System;

public class UIButtonPreviousMenu : UIButton 
{
	public bool m_UseLast;
	
	protected string m_Previous;
	public string m_FallBackMenu = "Level Prepare";
	public string m_IgnoreMenu = string.Empty;
	public bool m_HideIfNoPrevious = true;

	protected override void OnClick ()
	{
		base.OnClick ();
		UIMenuPage page = string.IsNullOrEmpty(m_Previous)? null: UIMenuPage.Get(m_Previous);
		if (page == null) 
		{
			page = UIMenuPage.Get(m_FallBackMenu);
		}
		page.ShowUI();	
	}
	
	void OnShow()
	{
		Debug.Log("Last menu: " + UIMenuPage.lastActive + ", prev menu: " + UIMenuPage.prevActive);
		string activemenu = m_UseLast? UIMenuPage.lastActive : UIMenuPage.prevActive;
		// A name containing m_IgnoreMenu is skipped, and an empty m_IgnoreMenu skips nothing.
		if (!string.IsNullOrEmpty(activemenu) && (m_IgnoreMenu.Length == 0 || !activemenu.Contains(m_IgnoreMenu)))
		{
			UIMenuPage page = transform.parent.GetComponent<UIMenuPage>();
			string parent = page != null ? page.name : string.Empty;
			// The parent page's own name is never stored. When no new candidate qualifies,
			// m_Previous keeps its earlier value.
			if (activemenu != parent)
			{
				m_Previous = activemenu;
				Debug.Log("Local previous is: " + m_Previous);
			}
		}
		if (m_HideIfNoPrevious && string.IsNullOrEmpty(m_Previous))
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
