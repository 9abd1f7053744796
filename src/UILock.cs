/*
 * Plays an unlock effect. The effect object is hidden at Start. StartFX shows it, plays its
 * animation and this object's audio, and emits fireworks for half a second.
 */
using UnityEngine;
using System.Collections;

public class UILock : MonoBehaviour
{
	public Animation m_UnlockFX;
	public ParticleEmitter m_Fireworks;
	
	void Start()
	{
		m_UnlockFX.gameObject.SetActiveRecursively(false);
	}
	
	void StartFX()
	{
		m_UnlockFX.gameObject.SetActiveRecursively(true);
		m_UnlockFX.Play();
		audio.Play();
		m_Fireworks.emit = true;
		// The coroutine turns emission back off after 0.5 s. Without it the fireworks would keep
		// emitting.
		StartCoroutine(StopFireworksAfter(0.5f));
	}
	
	IEnumerator StopFireworksAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		m_Fireworks.emit = false;
	}

}
