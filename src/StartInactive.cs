/*
 * Deactivates this object and all its children as it wakes.
 */
using UnityEngine;

public class StartInactive : MonoBehaviour {

	void Awake() {
		gameObject.SetActiveRecursively(false);
	}
	
}
