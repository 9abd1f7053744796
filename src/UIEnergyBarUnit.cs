/*
 * Activating an inactive unit shows its plus or minus marker by the sign of change. An active unit
 * is left untouched.
 */
using UnityEngine;

public class UIEnergyBarUnit : MonoBehaviour 
{
	public GameObject m_Plus;
	public GameObject m_Minus;
	
	public void Show(int change)
	{
		if (!gameObject.active)
		{
			gameObject.SetActiveRecursively(true);
			gameObject.SetUI(true);
			m_Plus.active = change > 0;
			m_Minus.active = change < 0;
		}
	}
}
