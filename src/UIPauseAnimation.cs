using UnityEngine;

/// <summary>
/// UIComponent which when toggle, pauses animation on the object.
/// </summary>
public class UIPauseAnimation : UIComponent
{
	/// <summary>
	/// Disabling the Animation component freezes the clip where it is, and enabling it again
	/// resumes the clip.
	/// </summary>
	public override void SetUIRender(bool active, UIWidgetCollection collection)
	{
		Debug.Log((active? "Unpausing" : "Pausing") + " animation on " + gameObject.name);
		animation.enabled = active;
	}
}
