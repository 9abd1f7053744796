/*
 * Plays the unlock animation for a newly unlocked area on the area select slider. Setting the
 * static unlockArea requests it. Awake makes Area Select the page to return to, and Start jumps
 * the slider to the option before the area's. OnShow runs BeginAfter once and clears the request.
 * BeginAfter halves the music volume, waits, slides to the area, plays that option's animation and
 * fades the volume back.
 */
using UnityEngine;
using System.Collections;

public class UIAreaUnlockAnim : MonoBehaviour 
{
  public static string unlockArea = string.Empty;
	public static bool doUnlock { get { return !string.IsNullOrEmpty(unlockArea); } }
	
	public float m_DelayFromStart;

	public UISwipeActivator activator { get { return GetComponent<UISwipeActivator>(); } }

	private void Awake()
	{
		if (doUnlock)
		{
			UIMenuPage.lastActive = "Area Select";
		}
	}
	
	private void Start() 
	{
		if (doUnlock)
		{
			int index = SliderIndex(unlockArea);
			activator.selectionIndex = index - 1;
			activator.JumpToSelected();
		}
	}

	private void OnShow() 
	{		
		if (doUnlock)
		{
			StartCoroutine(BeginAfter(m_DelayFromStart));
			// BeginAfter runs up to its first yield inside StartCoroutine, so its SliderIndex call
			// still sees the area before this line clears it.
			unlockArea = string.Empty;
		}
	}

	public int SliderIndex(string area)
	{
		for (int i = 0; i < activator.options.Count; i++)
		{
			UIAreaUnlock unlocker = activator.options[i].GetComponent<UIAreaUnlock>();
			// An option matches when unlockArea contains its m_AreaName; the method returns -1
			// when no option matches.
			if (unlocker != null && unlockArea.Contains(unlocker.m_AreaName))
			{
				return i;
			}
		}
		return -1;
	}

	public IEnumerator BeginAfter(float delay)
	{
		int nextIndex = SliderIndex(unlockArea);
		GameObject areaUnlock = activator.options[nextIndex];
		
		areaUnlock.collider.enabled = false;
		
		AudioSource music = GameObject.FindWithTag("Music").audio;
		float originalVolume = music.volume;
		music.volume *= 0.5f;
		
		yield return new WaitForSeconds(0.2f); // The transition delay
		yield return new WaitForSeconds(delay);
		
		if (activator.selectionIndex != nextIndex)
		{
			activator.selectionIndex = nextIndex;
			yield return new WaitForSeconds(0.5f); // Allow the tween to complete before changing focus.
		}
		
		if (areaUnlock)
		{
			areaUnlock.animation.Play();
			while (areaUnlock.animation.isPlaying)
			{
				yield return null;
			}
		}
		
		while (music.volume < originalVolume)
		{
			music.volume = Mathf.MoveTowards(music.volume, originalVolume, 0.2f * Time.deltaTime);
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}
}
