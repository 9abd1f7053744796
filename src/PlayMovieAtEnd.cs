/*
 * Plays this object's movie when game flow reaches EndMovie right after a goal, then loads the
 * credits menu when the movie ends. The handlers are attached in Start and removed in OnDestroy
 * and GoToCredits.
 */
using UnityEngine;

public class PlayMovieAtEnd : MonoBehaviour
{
	MoviePlayer m_MoviePlayer;
	
	void Start()
	{
		FBGameManager.instance.events.onGameFlowStateChange += OnStateChange;
		
		m_MoviePlayer = gameObject.GetSafeComponent<MoviePlayer>();
	}
	
	void OnDestroy()
	{
		FBGameManager.instance.events.onGameFlowStateChange -= OnStateChange;
	}
	
	void OnStateChange(GameEvents.Args args)
	{
		int state = args.integer;
		
		switch((GameFlow.State)state)
		{
		
		case GameFlow.State.EndMovie:
		{
			GameFlow flow = GameFlow.instance;
			if (flow && flow.lastGameEvent == GameFlow.GameEvent.GoalScored)
			{
				m_MoviePlayer.Play();
				m_MoviePlayer.onMovieEnded += GoToCredits;
			}
			break;
		}
		}
	}
	
	void GoToCredits()
	{
		FBGameManager.instance.LoadMenu("Info - Credits", true);
		m_MoviePlayer.onMovieEnded -= GoToCredits;
	}
}
