using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for achievement rewards. Progress is kept two ways: a plain counter and a set of distinct
/// named steps. The reward completes when either one reaches m_StepsToComplete exactly.
/// </summary>
public class FBReward : MonoBehaviour {
	#region Toke Class
	public class Token {
		public string name;
		public string discription;
		public Token(string n, string d){
			name = n;
			discription = d;
		}
	}
	#endregion

	Token token;
	bool m_IsAwarded;
	bool m_Completed;
	protected int m_Progress;
	protected int m_StepsToComplete;
	HashSet<string> m_Steps;
	public string m_RewardName;
	public string m_Discription;
	public bool m_DontDoIt;
	
	
	#region Properties
	
	
	public bool isAwarded {
		get{
			return m_IsAwarded;
		}
	}
	
	public int totalProgress {
		get {
			return m_StepsToComplete;
		}
	}
	
	public int progress {
		get{
			// Subclasses may use either counter or both, so the larger one is reported.
			return Mathf.Max(m_Progress, m_Steps.Count);
		}
	}
	#endregion

	#region MonoBehaviours
	// Use this for initialization
	virtual public void Awake () {
		// Each reward registers itself as the current one when it wakes, so the last to wake is
		// the one held.
		FBGameManager.instance.currentReward = this;

		token = new Token( m_RewardName, m_Discription );
		m_Steps = new HashSet<string>();
		m_IsAwarded = false;
		m_Completed = false;
	}

	virtual public void Start () {
		// Reward objects are not drawn in the scene.
		IList<Renderer> renderers = this.GetComponentsInChildren<Renderer>();
		foreach( var renderer in renderers) {
			renderer.enabled = false;
		}
	}
	#endregion
	#region Utility

	public void AddProgress() {
		m_Progress++;
		
		// Completion fires only when the count equals the target. Calls past the target never fire
		// it again.
		if( m_Progress == m_StepsToComplete ) {
			Complete();
		}
	}

	public void AddProgress(string discription) {
		// Repeating a step name is ignored, so the same event counts once.
		if (m_Steps.Contains (discription)) {
			return;
		}
		
		m_Steps.Add(discription);
		if (m_Steps.Count == m_StepsToComplete) {
			Complete ();
		}
	}
	
	public void RemoveProgress(string discription) {
		if (m_Steps.Contains (discription)) {
			m_Steps.Remove(discription);
		}
	}
	
	void Complete() {
		m_Completed = true;
		
		// With m_DontDoIt set, completing only marks the state, and the award waits for a goal
		// (or a separate call to Award).
		if (!m_DontDoIt) {
			Award ();
		}
	}
	
	public void Award() {
		// Credits the player at most once per reward instance.
		if (m_IsAwarded) {
			return;
		}
		m_IsAwarded = true;
		FBGameManager.instance.AddReward( token );
		FBGameManager.instance.CreditFromReward();
	}
	#endregion
	#region Event Stubs

	virtual public void OnBallTriggerEnter( GameEvents.Args args ) { 
		Collider other = args.collider;
		// A goal adds both the "Scored" step and one counter step, and awards a reward that
		// completed with m_DontDoIt set.
		if( other.gameObject.name == "Goal" ) {
			AddProgress("Scored");
			AddProgress();
			if( m_Completed && m_DontDoIt) {
				Award();
			}
		}
	}
	#endregion
}
