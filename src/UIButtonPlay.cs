/*
 * Keeps the area-select swiper's choice across sessions. Start loads the saved index from
 * PlayerPrefs, applies it to the swiper and subscribes to its changes. Each change copies the
 * swiper's index back, OnShow reapplies it, and OnDestroy unsubscribes and saves it.
 */
using UnityEngine;

public class UIButtonPlay : UIButtonActivateMenu
{
	public UISwipeActivator m_AreaSelectSwipe;

	/// <summary>
	/// Static, so every instance shares one index between Start and the save in OnDestroy.
	/// </summary>
	private static int m_AreaSelectIndex = 0;
	
	private void Start()
	{
		if (m_AreaSelectSwipe == null)
		{	
			Debug.LogError("No Area select swiper on the Play button");
			return;
		}
		m_AreaSelectIndex = PlayerPrefs.GetInt("UIButtonPlay.m_AreaSelectIndex", m_AreaSelectIndex);
		m_AreaSelectSwipe.onSelectionChange += OnAreaSelectionChange;
		m_AreaSelectSwipe.selectionIndex = m_AreaSelectIndex;
	}
	
	private void OnDestroy()
	{
		m_AreaSelectSwipe.onSelectionChange -= OnAreaSelectionChange;
		PlayerPrefs.SetInt("UIButtonPlay.m_AreaSelectIndex", m_AreaSelectIndex);
		PlayerPrefs.Save();
	}
	
	private void OnAreaSelectionChange (GameObject gameObject)
	{
		m_AreaSelectIndex = m_AreaSelectSwipe.selectionIndex;
	}
	
	private void OnShow()
	{
		m_AreaSelectSwipe.selectionIndex = m_AreaSelectIndex;
	}
}
