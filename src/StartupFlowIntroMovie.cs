/*
 * Plays the movie on entry and returns -1 until the movie's end event fires, then returns the
 * configured next state. End unsubscribes so a later entry doesn't stack handlers.
 */
using UnityEngine;

public class StartupFlowIntroMovie : StartupFlowState
{
	public MoviePlayer m_Movie;

	bool m_MovieEnded;

	public override void Begin(int prevState)
	{
		base.Begin(prevState);
		m_MovieEnded = false;
		m_Movie.onMovieEnded += OnMovieEnded;
		m_Movie.Play();
	}
	
	public override int UpdateState()
	{
		return (int)(m_MovieEnded ? m_NextState : (StartupFlow.State)(-1));
	}

	public override void End(int nextState)
	{
		base.End(nextState);
		m_Movie.onMovieEnded -= OnMovieEnded;
	}

	void OnMovieEnded()
	{
		m_MovieEnded = true;
	}
}
