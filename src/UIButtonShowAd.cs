/*
 * Declares inspector fields only: loading, error and button UI, plus three integers named for
 * coins, fame and energy.
 */
using UnityEngine;

public class UIButtonShowAd : UIButton 
{
	public UIWidgetCollection 	m_LoadingUI;
	public GameObject			m_ShowAdButton;
	public UIWidgetCollection 	m_ErrorUI;	
	
	public int 					m_Coins;
	public int 					m_Fame;
	public int 					m_Energy;
}
