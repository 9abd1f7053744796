/*
 * Releasing Escape, the Android back key, returns from the result screen to the menu.
 */
using UnityEngine;

public class UIExitToMenuOnBack : MonoBehaviour
{
	void Update()
    {		
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{
			FBGameManager.instance.GotoMenuFromResult();
		}
	}
}
