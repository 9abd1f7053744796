/*
 * Turns swiper selections into clicks. OnClick is sent to this object when the selection is this
 * object or one of its ancestors.
 */
using UnityEngine;

public class UIClickWithSwipe : MonoBehaviour 
{	
	public UISwipeActivator 	m_Activator;
	
	void Start()
	{
		if (m_Activator)
		{
			m_Activator.onSelectionChange += this.OnSwipeSelect;
		}
	}
	
	void OnDestroy()
	{
		if (m_Activator)
		{
			m_Activator.onSelectionChange -= this.OnSwipeSelect;
		}
	}

	void OnSwipeSelect(GameObject selection)
	{
		if (selection != null && transform.IsChildOf(selection.transform))
		{
			gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnShow()
	{
		
	}
}
