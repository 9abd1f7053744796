/*
 * Switches the sibling label's font to the fame font for Fame credit and to the coin font for any
 * other type.
 */
using UnityEngine;

public class UIUpgradePrice : MonoBehaviour
{
	public UIFont m_FontCoins;
	public UIFont m_FontFame;


	public void SetCreditType(FBGameManager.CreditType creditType)
	{
		GetComponent<UILabel>().font = (creditType == FBGameManager.CreditType.Fame) ? 
			m_FontFame : m_FontCoins;
	}

}
