/*
 * A menu button that starts restoring in-app purchases. It initializes the IAP library with the
 * Android key, requests the restore with Restore as the per-item callback, and switches from the
 * current menu to the waiting menu. Failed swaps the waiting menu for the failure menu.
 */
using UnityEngine;

public class UIRestoreButton : UIButtonActivateMenu
{
	
	public string m_AndroidPublicKey;
	public UIWidgetCollection m_Waiting = null;
	public UIWidgetCollection m_Success = null;
	public UIWidgetCollection m_Fail = null;
	
	protected override void OnClick()
	{
		IAP.init(m_AndroidPublicKey);
		IAP.restoreCompletedTransactions(Restore);
		if (enabled) {
			Activate(m_CurrentMenu, m_Waiting);
		}
	}
	
	void Restore(string item)
	{
	}
	
	void Finished()
	{
	}
	
	void Failed(string error)
	{
		if (enabled) {
			Activate(m_Waiting, m_Fail);
		}
	}
}
