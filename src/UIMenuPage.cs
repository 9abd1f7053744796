/*
 * A menu page that registers itself in a static lookup keyed by its GameObject name. Each time it
 * is shown, it updates the last-shown and previously-shown page names. Pages with the same name
 * overwrite each other in the lookup. The helpers find the page that contains a given level button
 * or area, and pre-select the slider option holding it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class UIMenuPage : UIWidgetCollection
{
	/// <summary>
	/// Starts with an empty handler, so onEnter can be raised without a null check.
	/// </summary>
	public static event Action<string> onEnter = a => {};
	static string m_LastActive = null;
	public static string lastActive {
		get {
			return m_LastActive;
		}
		set {
			m_LastActive = value;
		}
	}
	
	static string m_PrevActive = null;
	public static string prevActive {
		get {
			return m_PrevActive;
		}
	}
	static IDictionary<string, UIMenuPage> m_MenuPages = new Dictionary<string, UIMenuPage>();
	
	/// <summary>
	/// Registration happens in Awake, so Get works for pages that have not run Start yet.
	/// </summary>
	void Awake()
	{
		m_MenuPages[gameObject.name] = this;
	}
	
	public override void Start()
	{
		// Every page starts hidden and is shown later only through SetUIRender.
		HideUI();
		base.Start();
	}
	
	/// <summary>
	/// Clears any history entry that points at this page, so GetLast and GetPrevious do not return
	/// a destroyed page.
	/// </summary>
	void OnDestroy()
	{
		m_MenuPages.Remove(gameObject.name);
		if (m_LastActive == gameObject.name)
		{
			m_LastActive = null;
		}
		if (m_PrevActive == gameObject.name)
		{
			m_PrevActive = null;
		}
	}
	
	protected override void SetUIRender(bool active)
	{
		base.SetUIRender(active);
		if (active)
		{
			onEnter(gameObject.name);
			// Showing the same page again does not change the history. Example: show A, then B:
			// prev is A and last is B. On the very first show, prev is empty, so prev becomes the
			// page itself.
			if (m_LastActive != gameObject.name)
			{
				m_PrevActive = m_LastActive;
				m_LastActive = gameObject.name;
				if (string.IsNullOrEmpty(m_PrevActive)) 
				{
					m_PrevActive = gameObject.name;
				}
			}
		}
	}
	
	public static UIMenuPage GetLast()
	{
		return m_LastActive != null? Get(m_LastActive) : null;
	}
	
	public static UIMenuPage GetPrevious()
	{
		return m_PrevActive != null? Get(m_PrevActive) : null;
	}
	
	public static UIMenuPage Get(string gameObjectName)
	{
		UIMenuPage page;
		if (m_MenuPages.TryGetValue(gameObjectName, out page))
		{
			return page;
		}
		return null;
	}
	
	public static UIMenuPage GetLevelMenuPage(string sceneLevel) {
		return GetPageWithSlider<LoadLevelAsync>(sceneLevel, lvl => {
			return lvl.levelName == sceneLevel;
		});
	}

	public static UIMenuPage GetAreaMenuPage(string areaName) {
		return GetPageWithSlider<UIAreaUnlock>(areaName, area => {
			return area.m_AreaName == areaName;
		});
	}
	
	/// <summary>
	/// First() throws if no T under the main camera's UIPanel matches the selector.
	/// </summary>
	static UIMenuPage GetPageWithSlider<T>(string name, System.Func<T, bool> selector) where T : MonoBehaviour {
		var panel = Camera.main.GetComponentInChildren<UIPanel>();
		IList<T> candidates = panel.GetComponentsInChildren<T>();
		T target = candidates.Where(selector).First();
		UIMenuPage targetPage = null;
			
		// Walks upward from the target itself through its parents, logging each name, until a
		// UIMenuPage is found or the root is passed.
		for (var current = target.transform; targetPage == null && current != null; targetPage = current.GetComponent<UIMenuPage>(), current = current.parent)
			Debug.Log(current.gameObject.name);
			
		if (targetPage)
		{
			UISwipeActivator slider = targetPage.GetComponentInChildren<UISwipeActivator>();
			if (slider)
			{
				foreach (GameObject option in slider.options)
				{
					// Selects the slider option that is an ancestor of the target, so the page
					// opens on the panel showing it.
					if (target.transform.IsChildOf(option.transform))
					{
						slider.selected = option;
						break;
					}
				}
			}
		}
		
		return targetPage;
	}
}
