/*
 * Counts an area statistic up on its label as a coroutine. CountUp first lets a subclass set
 * m_Count and m_Max through RefreshData, then ticks from 0 to m_Count with a sound each step, and
 * finally shows the max sprite when the count reached the max.
 */
using UnityEngine;
using System.Collections;

public class UIAreaStat : MonoBehaviour 
{
	public string m_Area;
	public UILabel m_UICount;
	public UISprite m_UIMax;
	
	public AudioClip m_SFXCount;
	public AudioClip m_SFXMax;

	protected int m_Count = 20;
	protected int m_Max = 20;
	
	#region public properties
	protected string areaName
	{
		get
		{
			if (string.IsNullOrEmpty(m_Area))
			{
				FBGameManager.Level currentLevel = FBGameManager.instance.currentLevel;
				if (currentLevel != null)
				{
					return currentLevel.area;
				}
			}
			return m_Area;
		}
	}
	#endregion

	protected virtual void RefreshData()
	{}
	
	public IEnumerator CountUp()
	{
		RefreshData();
		
		if (m_UIMax != null) {m_UIMax.enabled = false;}
		audio.Play();
		
		int count = 0;
		// The bound is inclusive: with m_Count 3 the label shows 0, 1, 2 and 3 out of m_Max, which
		// takes four ticks.
		while (count <= m_Count)
		{
			m_UICount.text = count.ToString() + "/" + m_Max.ToString();
			count++;
			audio.PlayOneShot(m_SFXCount);
			yield return new WaitForSeconds(0.1f);
		}
		if (m_UIMax != null && m_Count >= m_Max)
		{
			m_UIMax.enabled = true;
			audio.PlayOneShot(m_SFXMax);
		}
		yield return new WaitForSeconds(1.0f);
	}
}
