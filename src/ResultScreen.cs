/*
 * Draws an immediate-mode result panel with an optional reward and a Next, Replay or Menu choice
 * that other code reads and resets.
 */
using UnityEngine;
using System;

public class ResultScreen : MonoBehaviour {
    
    public enum Option { Next, Replay, Menu }

    private int m_SelectedOption = -1;

    public Texture2D m_RewardIcon;


    void Start () {
	
	}

    void OnGUI()
    {
        if (GameFlow.instance.m_ShowGUI)
        {
            GUI.BeginGroup(new Rect(100, 50, 300, 500));

            GUI.Label(new Rect(100, 0, 100, 30), "Congratulations!");

            FBReward reward = FBGameManager.instance.currentReward;
            if (reward && reward.isAwarded)
            {
                GUI.Box(new Rect(110, 40, 70, 70), m_RewardIcon);
                GUI.Label(new Rect(100, 110, 100, 30), reward.m_RewardName);
            }

            GUI.enabled = true;
            // Button indices follow Enum.GetNames order, so 0 is Next, 1 Replay and 2 Menu; the
            // value stays -1 until a button is clicked.
            m_SelectedOption = GUI.SelectionGrid(new Rect(100, 150, 100, 100), m_SelectedOption, Enum.GetNames(typeof(Option)), 1);

            GUI.EndGroup();
        }
    }

    public Option GetSelectedOption()
    {
        return (Option)m_SelectedOption;
    }

    /// <summary>
    /// Reset the selection
    /// </summary>
    public void Reset()
    {
        m_SelectedOption = -1;
    }
	
}
