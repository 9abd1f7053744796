/*
 * Shows an opponent card that steps through three faces: front, personality and behaviour. Each
 * face has its own item group and a counter such as "2/3". Flip advances the face, and any key
 * press calls Resume.
 */
using UnityEngine;

public class OpponentIntro : Intro {
	int m_Frame;
	UITexture m_Card;
	public string m_Quote;
	public Texture m_Front, m_Personality, m_Behaviour;
	public GameObject m_PersotalityItems, m_BehaviourItems, m_CardNo;

	// Use this for initialization
	public override void Start() {
		m_Frame = 0;

		// The scene must contain an object named "Card" with a UITexture.
		m_Card = GameObject.Find("Card").GetComponent(typeof(UITexture)) as UITexture;
		m_Card.material.mainTexture = m_Front;
		SetCardNo(m_Frame + 1);

		m_PersotalityItems.SetActiveRecursively (false);
		m_BehaviourItems.SetActiveRecursively (false);

		base.Start();
	}

	void OnGUI() {
		if (Input.anyKey) {
			Resume();
		}
	}

	public void Flip () {
		m_Frame++;
		SetCardNo(m_Frame+1);

		if (m_Frame == 1) {
			m_Card.material.mainTexture = m_Personality;
			
			m_PersotalityItems.SetActiveRecursively (true);
			m_BehaviourItems.SetActiveRecursively (false);
		}
		// After frame 2, further flips change only the counter text.
		if (m_Frame == 2) {
			m_Card.material.mainTexture = m_Behaviour;
			
			m_PersotalityItems.SetActiveRecursively (false);
			m_BehaviourItems.SetActiveRecursively (true);
		}
	}

	void SetCardNo( int no ) {
		m_CardNo.GetComponent<UILabel>().text = no+"/3";
	}
}
