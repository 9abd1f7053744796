/*
 * Releasing Escape sends OnClick to this object, just as a click would.
 */
using UnityEngine;

public class UISimulateClickOnBack : MonoBehaviour
{
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			gameObject.SendMessage("OnClick");
		}
	}
}
