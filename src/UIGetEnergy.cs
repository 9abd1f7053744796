/*
 * Energy panel whose title and out-of-energy sprite switch on whether energy is zero or below,
 * reporting the result through onShown.
 */
using UnityEngine;
using System;

public class UIGetEnergy : MonoBehaviour 
{
	public static event Action<bool> onShown = (a) => {}; 
	
	public UILabel m_TitleRecharge;
	public UILabel m_TitleOut;
	
	public UIEnergy m_UIEnergy;

	void OnShow()
	{
		bool outOfEnergy = Energy.g_Current <= 0;
		m_TitleRecharge.gameObject.active = !outOfEnergy;
		m_TitleOut.gameObject.active = outOfEnergy;
		if (outOfEnergy && m_UIEnergy != null)
		{
			m_UIEnergy.ShowOutOfEnergy(true);
		}
		onShown(outOfEnergy);
	}
	
	void OnHide()
	{
		if (m_UIEnergy != null)
		{
			m_UIEnergy.ShowOutOfEnergy(false);
		}
	}

	/// <summary>
	/// Returns true while energy remains. Otherwise it counts a depletion and, from the tenth on,
	/// flags the special offer unless it was already offered. The flag is never cleared here.
	/// </summary>
	public static bool CheckUseEnergy(ref bool showSpecialOffer)
	{
		if (Energy.g_HasEnergy)
		{
			return true;
		}
		Energy.g_NumTimesEnergyDepleted++;
		if (!Energy.g_InfiniteEnergyOffered && Energy.g_NumTimesEnergyDepleted >= 10)
		{
			showSpecialOffer = true;
		}
		return false;
	}
}
