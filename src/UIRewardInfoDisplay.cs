/*
 * Shows a popup describing the current level's reward, using a "RewardInfoFade" clip for both
 * directions. The clip played forward fades the popup out. FadeIn plays it in reverse from the
 * end. It starts hidden. FadeIn records the current scene in a static field, so ShouldShow then
 * returns false in that scene. FadeIn turns off the Recorder instance while the popup is open, and
 * FadeOut turns it back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRewardInfoDisplay : MonoBehaviour
{
	float m_AnimLength;
	bool m_Hidden = false;
	
	public UILabel m_Title;
	public UILabel m_Discription;
	
	static string m_LastLevel = string.Empty;
	public bool hidden {
		get {
			return m_Hidden;
		}
	}
	
	public bool m_DontShowOnStart;
	
	void Start()
	{
		m_AnimLength = animation["RewardInfoFade"].length;
		m_Hidden = false;
		
		var reward = FBGameManager.instance.currentReward;
		if (reward != null)
		{
			if (m_Title) m_Title.text = reward.m_RewardName.ToUpper();
			m_Discription.text = Localization.TryGet(reward.m_Discription);
		}
		
		// ToggleEnabled flips every widget rather than setting a state, so the visible state
		// depends on calls alternating. Here it flips the widgets' starting states once.
		ToggleEnabled();
		// Plays from the clip's end at the current speed, which puts the popup straight into its
		// faded-out pose.
		animation["RewardInfoFade"].time = m_AnimLength;
		animation.Play();
		m_Hidden = true;
		// The collider stays off while the popup is hidden, so clicks reach it only when it is
		// shown.
		collider.enabled = false;
	}
    
	public void OnClick()
	{   
		// Toggles the popup: a click while hidden fades it in, and a click while shown fades it
		// out.
		if (m_Hidden) FadeIn(); else FadeOut();
	}
	
	public bool ShouldShow()
	{
		var reward = FBGameManager.instance.currentReward;
		// Returns false when there is no reward, when the popup was already opened in the loaded
		// scene, or when m_DontShowOnStart is set.
		return reward != null && m_LastLevel != FBGameManager.loadedSceneName && !m_DontShowOnStart;
	}
	
	public void FadeIn()
	{
		m_Hidden = false;
		collider.enabled = true;
		Recorder.instance.enabled = false;
		animation["RewardInfoFade"].time = m_AnimLength;
		animation["RewardInfoFade"].speed = -1f;
		animation.Play();
		audio.Play();
		ToggleEnabled();
		
		m_LastLevel = FBGameManager.loadedSceneName;
	}
	
	void FadeOut()
	{
		m_Hidden = true;
		collider.enabled = false;
		Recorder.instance.enabled = true;
		animation["RewardInfoFade"].time = 0;
		animation["RewardInfoFade"].speed = 1f;
		animation.Play();
		audio.Play();
		// The widgets are flipped off only once the fade-out clip has had time to finish.
		StartCoroutine(HideAfter(m_AnimLength));
	}
	
	IEnumerator HideAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		ToggleEnabled();
	}
	
	void ToggleEnabled()
	{
		IList<UIWidget> widgets = GetComponentsInChildren<UIWidget>();
		foreach (UIWidget widget in widgets) {
			widget.enabled = ! widget.enabled;
		}
	}
}
