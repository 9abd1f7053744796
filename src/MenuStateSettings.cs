/*
 * Shows each name in settings as a disabled button that has no action, then adds the back button.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuStateSettings : MenuState 
{
  [System.Serializable]
  public enum Setting
  {
	Vibration,
	Audio
  }

  public List<string> settings;

  public override void Awake()
  {
	base.Awake();
  }

  public override void Begin(int prevState)
  {
	// The grid is fixed at three rows, whatever the length of the list.
	int rows = 3;
    m_Buttons.Reset(rows, m_Columns, 0.9f);


	foreach (var setting in settings)
	{
      m_Buttons.AddNextButton(setting, null, false);
	}

	UpdateBackButton();
  }

  ButtonAction.Action RefreshAfter(ButtonAction.Action action)
  {
	// The wrapped action runs first, and then the page is rebuilt so it shows the changed state.
	return () => {
	  action.Invoke();
	  Begin(ID);
	};
  }
}
