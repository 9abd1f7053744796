/*
 * Destroys its GameObject on the first LateUpdate in which the attached particle system is no
 * longer alive.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestructParticleSystem : MonoBehaviour {
	void LateUpdate () 
	{
		if(!particleSystem.IsAlive())
			Destroy(gameObject);
	}
}
