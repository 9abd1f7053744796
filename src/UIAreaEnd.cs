using UnityEngine;

public class UIAreaEnd : UIAreaStats 
{
	public UILabel m_UICongratulations;
	
	// The label's text with its {area} placeholder, kept from the first refresh.
	private string m_Congratulations;
	
	protected override void RefreshUI()
	{
		base.RefreshUI();
		
		string areaName = this.areaName;
		if (!string.IsNullOrEmpty(areaName))
		{
			// Replaces {area} in the label's first text, so each refresh names the current area.
			if (m_Congratulations == null) { m_Congratulations = m_UICongratulations.text; }
			m_UICongratulations.text = m_Congratulations.Replace("{area}", areaName);	
		}
	}
}
