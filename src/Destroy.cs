/*
 * Public methods that destroy this component's GameObject or its parent's GameObject.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

	public void DestroyGameObject()
	{
		Destroy( this.gameObject );
	}

	public void DestroyParentGameObject()
	{
		Destroy( this.transform.parent.gameObject );
	}	
}
