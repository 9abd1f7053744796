/*
 * Runs the play phase: Begin starts every character playing and collects the Players. In
 * shoot-in-play mode with a chosen shooter, it moves to PlayToShoot once the longest remaining
 * player time is at most 1 s; otherwise it steers the camera and ends the level when the last
 * shoot command's time runs out. Any game event other than None ends the level at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatePlay : StateGameFlow {
	private List<Player> m_Players;

	public StatePlay()
	{
		m_ID = (int)GameFlow.State.Play;
	}

	public override void Begin ()
	{
		base.Begin ();
		
		m_Players = new List<Player>();
		foreach (var character in Character.instances)
		{

			character.StartPlaying();
			if (character is Player)
			{
				m_Players.Add((Player)character);
			}
		}

		
	}

	public override int Update ()
	{
        if (FBGameManager.instance.shootInPlayPhase && Recorder.instance.shooter != null)
        {
            float timeLeft = 0;
            // The longest remaining time wins, e.g. players with 3 s and 0.5 s left give 3 s, so
            // the switch waits for the slowest player.
            foreach (Player p in m_Players)
                timeLeft = Mathf.Max(p.TimeLeft(), timeLeft);

            if (timeLeft <= 1f)
            {
                return (int)GameFlow.State.PlayToShoot;
            }
        }
        else
        {
            // select the best target for the camera to follow
            CameraPlay cameraPlay = Camera.main.GetComponent<CameraPlay>();
            if (cameraPlay)
            {
                GameObject charGO = cameraPlay.ChooseBestTarget();
                cameraPlay.SetTarget(charGO);
            }

            CommandShoot shootCommand = CommandShoot.lastShootCommand;
            if (shootCommand != null && shootCommand.timeLeft <= 0f)
            {
                return (int)GameFlow.State.LevelEnd;
            }
        }

		return base.Update();
	}
	
	public override int OnGameEvent(GameFlow.GameEvent gameEvent)
	{
		if (gameEvent != GameFlow.GameEvent.None)
		{
			return (int)GameFlow.State.LevelEnd;
		}
		else
		{
			return base.OnGameEvent(gameEvent);
		}
	}
}
