/*
 * Deactivates this component's GameObject and all of its children through one public method.
 */
using UnityEngine;

public class DisableUtil : MonoBehaviour {

	public void DisableGameObject()
	{
		this.gameObject.SetActiveRecursively( false );
	}
}
