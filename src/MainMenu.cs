/*
 * Draws an immediate-mode start screen that welcomes a returning player by their stored name or
 * asks a new player for one. Awake picks the branch by whether the UserName key exists. Creating a
 * new user wipes all saved prefs. Continuing, or confirming a name, loads the next level.
 */
using UnityEngine;
using System;

public class MainMenu : MonoBehaviour {
	public enum ExistingPlayerOptions{ContinueGame, CreateNewUser}
	public enum NewPlayerOptions{StartNewGame}

	/// <summary>
	/// -1 means nothing is selected. In the new-user branch, 0 shows the name prompt.
	/// </summary>
	private int m_SelectedOption = -1;
	private bool m_NewUser = true;
	private string m_UserName = string.Empty;

	void Awake (){
		if (PreviewLabs.PlayerPrefs.HasKey("UserName")){
			m_UserName = PreviewLabs.PlayerPrefs.GetString("UserName");
			m_NewUser = false;
		}else{
			CreateNewUser();
		}
	}

	void CreateNewUser(){
		m_UserName = string.Empty;
		m_NewUser = true;
		
		// DeleteAll clears every saved key, not only the name.
		PreviewLabs.PlayerPrefs.DeleteAll();
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	void OnGUI(){
		GUI.BeginGroup( new Rect(50, 100, 500, 500));
		if (m_NewUser){
			if(m_SelectedOption == 0){
				GUI.Label(new Rect(100, 150, 200, 30), "Please enter your name:"); 
				m_UserName = GUI.TextField(new Rect(100, 185, 100, 30), m_UserName);
				if (GUI.Button(new Rect(205, 185, 100, 30), "OK")){
					PreviewLabs.PlayerPrefs.SetString("UserName", m_UserName);
					PreviewLabs.PlayerPrefs.Flush();

					FBGameManager.instance.LoadNextLevel();
				}
			}else {
				m_SelectedOption = GUI.SelectionGrid(new Rect(100, 150, 100, 40), m_SelectedOption, Enum.GetNames(typeof(NewPlayerOptions)), 1);
			}
		}else{
			GUI.Label(new Rect(100, 100, 100, 80), "Welcome back, "  + m_UserName + "!");
			m_SelectedOption = GUI.SelectionGrid(new Rect(100, 150, 100, 80), m_SelectedOption, Enum.GetNames(typeof(ExistingPlayerOptions)), 1);
			// GUI.changed lets the switch act only in the frame the selection changes.
			if (GUI.changed){
				switch(m_SelectedOption){
				case (int)ExistingPlayerOptions.ContinueGame:
					FBGameManager.instance.LoadNextLevel();
					break;
				case (int)ExistingPlayerOptions.CreateNewUser:
					CreateNewUser();
					// The player is now a new user, so option 0 jumps straight to the name prompt.
					m_SelectedOption = 0;
					break;
				}
			}
		}	
		GUI.EndGroup();
	}
}
