/*
 * A click resets progress through FBGameManager, then asks ancestors to refresh their displays.
 */
using UnityEngine;

public class UIButtonResetProgress : UIButton 
{
	protected override void OnClick ()
	{
		base.OnClick ();
		FBGameManager.instance.ResetProgress();
		SendMessageUpwards("Refresh", SendMessageOptions.DontRequireReceiver);
	}
}
