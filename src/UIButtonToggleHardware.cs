/*
 * Toggles the hardware setting stored under m_SettingKey and shows its state with the on or off
 * sprite, using white labels when on and black when off. OnClick reruns OnShow to redraw.
 */
using UnityEngine;

public class UIButtonToggleHardware : UIButton
{
	public string m_SettingKey;
	public UISprite m_OnSprite;
	public UISprite m_OffSprite;
	 
	private void Start() 
	{
	}

	private void OnShow() 
	{
		bool enable = Hardware.GetKey(m_SettingKey);
		
		m_OnSprite.enabled = enable;
		m_OffSprite.enabled = !enable;
		
		foreach(UILabel label in GetComponentsInChildren<UILabel>())
		{
			label.color = enable ? Color.white : Color.black;
		}
	}
	
	protected override void OnClick() 
	{
		Debug.Log("Clicked hardware toggle: " + m_SettingKey);
		
		base.OnClick();
		
		Hardware.ToggleKey(m_SettingKey);
		
		OnShow();
	}
}
