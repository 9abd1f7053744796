/*
 * Plays an intro movie and then hands over to the opponent's intro animation and camera.
 * StartAnimation sets the hardware volume to 0, records the start time and plays the movie. When
 * the player reports the end, MovieEnded raises onMovieEnded with the movie path and the elapsed
 * real seconds, restores volume and starts the base animation. Pausing schedules Resume after 2.5
 * seconds. Resume gives the camera back to a scroll or shoot script and re-enables the opponent's
 * CharacterLook.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class OpponentIntroMovie : Intro
{
	public static event System.Action<string, float> onMovieEnded;
	private float m_TimeStarted;
	public MoviePlayer m_MoviePlayer;
	public GridOpponent m_Opponent;

	public override void Start()
	{
		m_MoviePlayer.onMovieEnded += MovieEnded;
		base.Start();
	}

	public override void StartAnimation()
	{
		Hardware.SetVolume(0);
		// realtimeSinceStartup ignores time scale, so the reported duration holds even if the game
		// is paused.
		m_TimeStarted = Time.realtimeSinceStartup;
		m_MoviePlayer.Play();
	}

	void MovieEnded()
	{
		if (onMovieEnded != null)
		{
			float duration = Time.realtimeSinceStartup - m_TimeStarted;
			onMovieEnded(m_MoviePlayer.m_MoviePath, duration);
		}

		Hardware.SetVolume(1);
		base.StartAnimation();

		CameraOpponentIntro camScript = Camera.main.GetComponent<CameraOpponentIntro>();
		if (camScript != null)
		{
			camScript.StartAnimation(m_Opponent.m_RootBone.gameObject);
		}
		
		m_Opponent.SendMessage("OnIntroBegin", SendMessageOptions.DontRequireReceiver);
		// The opponent stops its look behaviour during the intro; Resume turns it back on.
		m_Opponent.GetComponent<CharacterLook>().enabled = false;
	}
	
	public override void Resume()
	{
		base.Resume();
		
		CameraScroll scrollScript = Camera.main.GetComponent<CameraScroll>();
		// An enabled scroll camera takes priority; otherwise a shoot camera follows the first
		// character in Character.players.
		if (scrollScript && scrollScript.enabled)
		{
			scrollScript.StartAnimation(null);
		}
		else
		{
			CameraShoot shootScript =Camera.main.GetComponent<CameraShoot>();
			if (shootScript)
			{
				Player player = Character.players.First() as Player;
				shootScript.StartAnimation(player.gameObject);
			}
		}

		m_Opponent.SendMessage("OnIntroEnd", SendMessageOptions.DontRequireReceiver);
		m_Opponent.GetComponent<CharacterLook>().enabled = true;
	}

	public override void PauseAnimation()
	{
		base.PauseAnimation();

		// resume in a few seconds
		StartCoroutine(ResumeIn(2.5f));
	}

	private IEnumerator ResumeIn(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		Resume();
	}
}
