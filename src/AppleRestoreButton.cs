/*
 * Destroys its own GameObject as soon as it wakes, so this restore button never stays in the
 * scene.
 */
using UnityEngine;

public class AppleRestoreButton : UIButton {

	void Awake()
	{
		Destroy(gameObject);
	}
}
