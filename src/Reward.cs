/*
 * Tracks progress toward one reward, either by a counter or by distinct named steps, and awards it
 * when either one reaches m_StepsToComplete. Awake registers the component as GameManager's
 * current reward. Award passes its token to GameManager, which marks the current level Rewarded.
 */
using UnityEngine;
using System.Collections.Generic;

public class Reward : MonoBehaviour
{

	public class Token {
		public string name;
		public string discription;

		public Token(string n, string d) {
			name = n;
			discription = d;
		}
	}
	private Token 					token;
	private bool 					m_IsAwarded;	
	protected int 					m_Progress;
	protected int 					m_StepsToComplete;
	private HashSet<string> 		m_Steps;

	public string					m_RewardName;
	public string 					m_Discription;

	public bool isAwarded { get { return m_IsAwarded; } }
	public int totalProgress { get { return m_StepsToComplete; } }
	/// <summary>
	/// Reports the larger of the two measures; for example, a counter of 2 and 3 steps gives 3.
	/// </summary>
	public int progress { get { return Mathf.Max(m_Progress, m_Steps.Count); } }

	public virtual void Awake() {
		GameManager.instance.currentReward = this;
		token = new Token(m_RewardName, m_Discription);
		m_Steps = new HashSet<string>();
		m_IsAwarded = false;
	}

	public void AddProgress() {
		m_Progress++;
		// The award fires only when the counter equals the goal exactly.
		if (m_Progress == m_StepsToComplete) {
			Award();
		}
	}

	public void AddProgress(string discription) {
		// Repeated step descriptions are ignored, so each distinct step counts once.
		if (m_Steps.Contains(discription)) {
			return;
		}
		m_Steps.Add(discription);
		if (m_Steps.Count == m_StepsToComplete) {
			Award();
		}
	}

	public void RemoveProgress(string discription) {
		if (m_Steps.Contains(discription)) {
			m_Steps.Remove(discription);
		}
	}

	public void Award() {
		// This guard makes the award happen at most once per component.
		if (m_IsAwarded) {
			return;
		}
		m_IsAwarded = true;
		GameManager.instance.AddReward(token);
	}
}
