/*
 * Shows the level outcome and hands over to the next flow state. Begin reads GameFlow's last game
 * event to pick the result text and a delay; a goal succeeds, marks the level completed and may
 * flag the next level's area for the unlock animation, while anything else fails. Update counts
 * the delay down, then goes to EndMovie or Result on success, or reloads the level and returns to
 * LoadLevel on failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StateLevelEnd : StateGameFlow {
    private float m_Timer;
	private GameObject m_ResultText;
    private bool m_Success;
	private bool m_CutToCloseUp;
	/// <summary>
	/// Looked up once, when GameFlow's Awake constructs this state, so a PlayMovieAtEnd added later
	/// is not seen.
	/// </summary>
	private bool m_HasEndMovie;
	
    public StateLevelEnd()
    {
		m_ID = (int)GameFlow.State.LevelEnd;
		m_HasEndMovie = GameObject.FindObjectOfType(typeof(PlayMovieAtEnd)) != null;
	}

    public override void Begin()
    {
        base.Begin();

        // Two seconds for goals, interceptions and tackles; the default case shortens it to 0.5 s,
        // e.g. for BallMissed or None, which keep the missed text.
        m_Timer = 2f;
        m_Success = false;

        string resultText = "Oh no! You missed!";
		
		bool powerShot = false;
		GameFlow gameFlow = GameFlow.instance;
		if (gameFlow)
		{
			switch( gameFlow.lastGameEvent )
			{
			case GameFlow.GameEvent.GoalScored:
				if (CommandShoot.lastShootCommand)
				{
					powerShot = CommandShoot.lastShootCommand.powerShot;
				}
				
				m_Success = true;
					
				if (powerShot) {
					resultText = "GREAT GOAL!!";	
				}
				else {
					resultText = "GOAL!";	
				}
				break;
			case GameFlow.GameEvent.BallIntercepted:
				resultText = "Oh no! Intercepted!";	
				break;
			case GameFlow.GameEvent.PossessionLost:
				resultText = "Oh no! Tackled!";	
				break;
			default:
				m_Timer = 0.5f;
				break;
			}

		}
		
		m_ResultText = GameObject.FindWithTag("GUIResult");
		if (m_ResultText)
		{
			UILabel label = m_ResultText.GetComponent<UILabel>();
			label.text = resultText;
			label.enabled = true;
		}
		
		
		// A power shot defers the celebration: the 0.3 s timer lets Update start the close-up
		// version.
		if( m_Success ) {
			if( powerShot ) {
				m_CutToCloseUp = true;
				m_Timer = 0.3f;
			} else {
				PlaySuccessSequence(false);
			}
			// check if we unlock a new area for the next level
			FBGameManager.Level nextLevel = FBGameManager.instance.nextLevel;
			if(nextLevel != null)
			{
				if(FBGameManager.instance.IsAreaLocked(nextLevel.area))
				{
					UIAreaUnlockAnim.unlockArea = nextLevel.area;
				}
			}
			FBGameManager.instance.LevelCompleted();
		}
    }

	public override int Update()
	{

        m_Timer -= Time.deltaTime;

        if (m_Timer < 0f)
		{
			// The close-up branch runs once, then restarts the timer so the success transition
			// comes 3 s later.
			if( m_CutToCloseUp ) {
				PlaySuccessSequence(true);
				m_Timer = 3f;
				m_CutToCloseUp = false;
				return base.Update();
			}
			
            if (m_Success)
			{
				if( m_HasEndMovie ) {
					return (int)GameFlow.State.EndMovie;
				}
				else {
					// success
					return (int)GameFlow.State.Result;
				}
			}
			else
			{
				// Try again - reloads the level
				FBGameManager.instance.ReloadLevel();
				
				return (int)GameFlow.State.LoadLevel;
			}
		}
			
		return base.Update();
	}
	
	public override void End()
	{
		if (m_ResultText)
		{
			m_ResultText.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Starts the shooter's celebration, points the camera at the shooter, and stops the nearest
	/// opponent, playing its fail animation when m_PlayFailAnim is set.
	/// </summary>
	private void PlaySuccessSequence(bool doCloseUp) {
		// celebrate!
		
		var shooter = CommandShoot.lastShootCommand ? CommandShoot.lastShootCommand.player : null;
		if (shooter)
		{
			// Tiers 1 and 2 map to bronze and silver celebrations; any other tier keeps the plain
			// Celebrate.
			int tier = FBGameManager.instance.ShotAccuracyToTier(CommandShoot.lastShootCommand.shotAccuracy);
			Character.AnimStateID winAnim = Character.AnimStateID.Celebrate;
			switch( tier ) {
				case 1:		winAnim = Character.AnimStateID.CelebrateBronze;	break;
				case 2:		winAnim = Character.AnimStateID.CelebrateSilver;	break;
			}
			AnimStateCelebrate celebrate = shooter.GetState(Character.AnimStateID.Celebrate) as AnimStateCelebrate;
			if( celebrate != null ) {
				celebrate.rotateToCorner = true;
			}
			shooter.QueueOrSetState(winAnim);
		}
		// A goal with no shot (or no shooter) has no celebrator to follow or opponents to place.
		if (!shooter) return;
		
		// zoom in to celebrator
		
		if (doCloseUp) {
			CameraCloseUp camera = Camera.main.GetComponent<CameraCloseUp>();		
			if (camera) {
				camera.StartAnimation(shooter.m_RootBone.gameObject);	
			}
		}
		else {
			CameraPlay camera = Camera.main.GetComponent<CameraPlay>();		
			if (camera) {
				camera.SetTarget(shooter.m_RootBone.gameObject);	
			}
		}
		
		// collect all opponents, find the closest one
		
		SortedList<float, GridOpponent> closestOpponents = new SortedList<float, GridOpponent>();
		foreach (var character in Character.instances) {
			if (character is GridOpponent) {
				float distance = Vector3.Distance(shooter.transform.position, character.transform.position);
				// Of opponents at the same distance, the first is kept.
				if (!closestOpponents.ContainsKey(distance))
					closestOpponents.Add(distance, character as GridOpponent);

				if( doCloseUp ) { // avoid player
					var opPos = character.position;
					var playerPos = shooter.position;

					// The cleared corridor runs 3 units from the shooter along a fixed 135-degree
					// yaw, not the shooter's own facing.
					var playerFacing = Quaternion.Euler(new Vector3(0.0f, 135.0f, 0.0f)) * Vector3.forward;
					var playerPosAhead = playerPos + playerFacing * 3;

					float distToPlayer = FZMath.DistanceToLineSegment(opPos, playerPos, playerPosAhead);
					// Opponents within 2 units of that segment are pushed 2 units straight away
					// from it and stopped, e.g. one 1 unit off ends up about 3 units off.
					if (distToPlayer < 2.0f) {
						var closestPoint = FZMath.ClosestPointOnLineSegment(opPos, playerPos, playerPosAhead);
						var dir = (opPos - closestPoint).normalized;
						var shove = dir * 2;
						character.transform.position += shove;
						(character as GridOpponent).Stop();
					}
				}
			}
		}
		
		if (closestOpponents.Count > 0)
		{
			GridOpponent aggro = closestOpponents.Values[0];
			if (aggro != null)
			{
				aggro.Stop();
				if (aggro.m_PlayFailAnim)
				{
					aggro.QueueOrSetState(Character.AnimStateID.Fail);
				}
			}	
		}
	}
}
