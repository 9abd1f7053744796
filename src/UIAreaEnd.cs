using UnityEngine;

public class UIAreaEnd : UIAreaStats 
{
	public UILabel m_UICongratulations;
	
	protected override void RefreshUI()
	{
		base.RefreshUI();
		
		string areaName = this.areaName;
		if (!string.IsNullOrEmpty(areaName))
		{
			// Replaces {area} in the label; after one replacement, later refreshes find no
			// placeholder.
			m_UICongratulations.text = m_UICongratulations.text.Replace("{area}", areaName);	
		}
	}
}
