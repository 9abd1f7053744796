/*
 * Builds a settings page from the names in settings. "Vibration" becomes a toggle whose label
 * shows on or off, and any other name is added with a null action. Toggling rebuilds the whole
 * page through RefreshAfter so that the label changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FBMenuStateSettings : FBMenuState
{
	public enum Setting
	{
		Vibration,
		Audio,
	}

	public List<string> settings;

	public FBMenuStateSettings(string label, bool active, int columns = 1)
		: base(label, active, columns)
	{
		settings = new List<string>();
	}

	public override void Begin()
	{
		int rows = 3;
		m_Buttons.Reset(rows, m_Columns, 0.9f);

		foreach (string setting in settings)
		{
			if (setting == "Vibration")
			{
				string label = (Hardware.vibrateOn)? setting+" (on)" : setting+" (off)";
				m_Buttons.AddNextButton(label, RefreshAfter(() =>{Hardware.ToggleVibrate();}), true);
			}
			else
			{
				m_Buttons.AddNextButton(setting, null, false);
			}
		}
		UpdateBackButton();
	}

	FBButtonAction.Action RefreshAfter(FBButtonAction.Action action)
	{
		return ()=>{action();  Begin();};
	}
}
