/*
 * Plays sound effects on game flow events. A goal plays a score clip picked by the last shot's
 * accuracy tier, while lost possession, an interception or a miss play the fail clip once.
 */
using UnityEngine;
using System.Collections;

public class LevelAudio : MonoBehaviour {
	public AudioClip m_SFXFail;
	public AudioClip[] m_SFXScore;


	// Use this for initialization
	void Start()
	{
		GameFlow.instance.onGameEvent += OnGameFlowEvent;
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnGameFlowEvent(GameFlow.GameEvent gameEvent)
	{
		switch (gameEvent)
		{
		case GameFlow.GameEvent.GoalScored:
			CommandShoot command = CommandShoot.lastShootCommand;

			if (command != null)
			{
				int tier = FBGameManager.instance.ShotAccuracyToTier( command.shotAccuracy );

				// Tiers start at 1, so tier 1 plays m_SFXScore[0]; the array needs an entry for
				// each tier.
				audio.clip = m_SFXScore[tier-1];
				audio.loop = false;
				audio.Play();
			}
			break;

		case GameFlow.GameEvent.PossessionLost:
		case GameFlow.GameEvent.BallIntercepted:
		case GameFlow.GameEvent.BallMissed:
			audio.PlayOneShot( m_SFXFail );
			break;
		}
	}

	IEnumerator FadeOutAudio()
	{
		yield return new WaitForSeconds( 1.0f );
		while (audio.volume > 0)
		{
			audio.volume -= Time.deltaTime;
			yield return null;
		}
	}
}
