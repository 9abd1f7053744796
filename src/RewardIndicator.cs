/*
 * Draws the reward's icon in a box at the bottom right of the screen whenever GameFlow allows the
 * GUI. The box is greyed out until the reward on the same object is awarded.
 */
using UnityEngine;

public class RewardIndicator : MonoBehaviour {

	FBReward m_Reward;
	UILabel m_Label;
	public Texture2D m_RewardIcon;
	
	void Start () {
		enabled = true;
		m_Reward = GetComponent<FBReward>();
	}
	
	public void OnGUI() {

		if(GameFlow.instance.m_ShowGUI) {
			// The tile is a seventh of the screen height; at 700 px tall it is 100 px square.
			int tileSize = Screen.height / 7;
			GUI.BeginGroup( new Rect(Screen.width - tileSize - 10, Screen.height - tileSize - 30, tileSize, tileSize + 20) );
			GUI.enabled = m_Reward.isAwarded;
			GUI.Box (new Rect(0, 20, tileSize, tileSize), m_RewardIcon);
			GUI.EndGroup();
		}
	}
	
	public void Show() {
		enabled = true;
	}
	
}
