/*
 * Opens m_URL through Application.OpenURL, without base click handling.
 */
using UnityEngine;

public class UIButtonURL : UIButton
{
	public string m_URL;
	
	protected override void OnClick() 
	{
		Application.OpenURL(m_URL);
	}
}
