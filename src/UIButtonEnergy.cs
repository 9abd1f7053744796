/*
 * Opens the energy dialog when energy is below its maximum, and keeps the button clickable only
 * then, refreshing on start, on show and on each energy change while visible.
 */
using UnityEngine;

public class UIButtonEnergy : UIButton 
{
	public UIWidgetCollection m_EnergyDialog;
	
	private void Start() 
	{
		RefreshState();
	    Energy.g_OnChange += OnEnergyChange;
	}

	private void OnDestroy()
	{
	    Energy.g_OnChange -= OnEnergyChange;
	}
	
	private void OnShow()
	{
		RefreshState();
	}
	
	private void OnEnergyChange()
	{
		// Only keep track of this if the menu is active.
		RefreshState();
	}

	private void RefreshState()
	{
		if (this.IsVisible())
		{
			SetClickable(Energy.g_Current < Energy.g_Max);
		}
	}
	
	protected override void OnClick()
	{
		if (Energy.g_Current < Energy.g_Max)
		{
			m_EnergyDialog.ShowUI();
		}
	}
}
