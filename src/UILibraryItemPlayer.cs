/*
 * A library item that hides its gradient and buy button while selected and shows them again when
 * deselected.
 */
using UnityEngine;

public class UILibraryItemPlayer : UILibraryItem
{
	public GameObject m_Gradient = null;
	
	public override void OnSelect()
	{
		base.OnSelect();
		m_Gradient.SetUI(false);
		m_BuyButton.gameObject.SetUI(false);
	}
	
	public override void OnDeselect()
	{
		base.OnDeselect();
		m_Gradient.SetUI(true);
		m_BuyButton.gameObject.SetUI(true);
	}

}
