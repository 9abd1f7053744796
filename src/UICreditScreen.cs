/*
 * While the screen is active it plays its own audio and stops the object tagged Music. On
 * deactivation it swaps them back.
 */
using UnityEngine;

public class UICreditScreen : UIComponent
{

	public override void SetUIRender (bool active, UIWidgetCollection collection)
	{
		if (active && !audio.isPlaying)
		{
			GameObject.FindWithTag("Music").audio.Stop();
			audio.Play();
		}
		else if (!active && audio.isPlaying)
		{
			audio.Stop();
			GameObject.FindWithTag("Music").audio.Play();
		}
	}
}
