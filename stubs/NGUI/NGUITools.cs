// Stand-in for NGUI's NGUITools: the sound and random helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	// Plays the clip once through an AudioSource on the listener's object (or the main camera's); nothing while sound is off.
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null || AudioListener.pause || AudioListener.volume < 0.01f)
			return null;
		AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		GameObject go = (listener != null) ? listener.gameObject : (Camera.main != null) ? Camera.main.gameObject : null;
		if (go == null)
			return null;
		AudioSource source = go.GetComponent<AudioSource>();
		if (source == null)
			source = go.AddComponent<AudioSource>();
		source.PlayOneShot(clip);
		return source;
	}

	// Both ends included.
	public static int RandomRange(int min, int max)
	{
		return (min >= max) ? min : Random.Range(min, max + 1);
	}
}
