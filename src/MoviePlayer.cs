/*
 * Plays a full-screen handheld movie from a path, then deactivates its GameObject and raises
 * onMovieEnded. If the app is paused, playback is skipped and the movie ends at once. Resuming
 * from a pause while the movie is playing also ends it.
 */
using UnityEngine;
using System.Collections;

public class MoviePlayer : MonoBehaviour 
{
	public string m_MoviePath;
	public bool m_PlayAutomatically = false;

	bool m_IsPlaying = false;
	bool m_AppPaused = false;

	public delegate void MovieEndedHandler();
	public event MovieEndedHandler onMovieEnded;

	void Start()
	{
		if(m_PlayAutomatically)
			Play();
	}

	void OnApplicationPause(bool paused)
	{
		m_AppPaused = paused;
		
		if(!paused && m_IsPlaying)
		{
			MovieEnd();
		}
	}


	IEnumerator Play(string moviePath)
	{
		m_IsPlaying = true;

		if(!m_AppPaused)
		{
			Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.CancelOnInput);
			yield return null;
		}

		MovieEnd();
	}

	void MovieEnd()
	{
		m_IsPlaying = false;
		gameObject.SetActiveRecursively(false);

		if(onMovieEnded != null)
			onMovieEnded();
	}

	public void Play()
	{
		StartCoroutine(Play(m_MoviePath));
	}
}
