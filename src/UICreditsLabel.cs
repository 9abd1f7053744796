/*
 * Removes clipping from the parent panel at start and rewinds the animation on each show.
 */
using UnityEngine;

public class UICreditsLabel : MonoBehaviour 
{
	void Start()
	{
		UIPanel panel = transform.parent.GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipping = UIDrawCall.Clipping.None;
		}		
	}
	void OnShow()
	{
		animation.Rewind();
	}
}
