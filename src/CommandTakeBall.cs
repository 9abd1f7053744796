using UnityEngine;

/// <summary>
/// Runs a player at the ball and plays a take animation. The outcome is set up front, or if
/// Undetermined, decided after a short window where a tap aborts.
/// </summary>
public class CommandTakeBall : CommandRun
{
	public enum Outcome
	{
		Undetermined,
		Succeed,
		Fail,
		DoNothing,
	}

	protected float m_StartDistance;
	protected Character.AnimStateID m_AnimState;					

	/// <summary>
	/// Defaults to Succeed; Undetermined applies only when something else sets it.
	/// </summary>
	protected Outcome m_Outcome = Outcome.Succeed;

	protected TakeBallState m_TakeBallState;
	protected float m_AbortChanceTimer;
	protected float m_TimeAborted = -1;

	// TakeBallEvent
	public delegate void TakeBallEvent(Command command);
	public static event TakeBallEvent m_EventAborted = delegate {};


	public bool succeed { get { return m_Outcome == Outcome.Succeed; } }

	protected virtual Vector3 takePosition { get { return Ball.instance.transform.position; } }

	protected enum TakeBallState
	{
		WaitTillCloseEnough,
		ShowAbortChance,
		TakeBall,
		Aborted,
		TakingBall,		// Allow the player to take the ball at the correct time
		Fail,
		Succeed,
		DoNothing,
	}

	public override void StartExecute()
	{
		base.StartExecute();

		switch (m_Outcome)
		{
			case Outcome.Undetermined: m_TakeBallState = TakeBallState.WaitTillCloseEnough; break;
			case Outcome.Succeed: m_TakeBallState = TakeBallState.Succeed; break;
			case Outcome.Fail: m_TakeBallState = TakeBallState.Fail; break;
			case Outcome.DoNothing: m_TakeBallState = TakeBallState.DoNothing; break;
		}
	}


	public override bool UpdateExecute()
	{
		// Measure the distance from the player, to the intended take position
		Vector3 intendedTakePosition = takePosition;
		Vector3 distance = player.transform.position - intendedTakePosition;
		distance.y = 0;
		
		float magnitude = distance.magnitude;

		switch (m_TakeBallState)
		{
		case TakeBallState.Succeed:
			// Succeed waits until the player is within m_StartDistance.
			if (magnitude < m_StartDistance)
			{
				m_TakeBallState = TakeBallState.TakeBall;
			}
			break;
		case TakeBallState.DoNothing:
			if (m_Timer < m_TimeAborted)
			{
				m_EventAborted(this);
				m_TimeAborted = -1;
			}
			break;
		case TakeBallState.Fail:
			// We move within tackling distance (determined by animation), and commit to the action
			if (magnitude < m_StartDistance * 0.8f)
			{
				m_EventAborted(this);
				m_TimeAborted = -1;
				m_TakeBallState = TakeBallState.TakeBall;
			}
			break;
		case TakeBallState.WaitTillCloseEnough:
			// The abort window opens at 1.5 times the start distance and lasts 0.4 s.
			if (magnitude < m_StartDistance * 1.5f)
			{
				m_TakeBallState = TakeBallState.ShowAbortChance;
				m_AbortChanceTimer = 0.4f;
			}
			break;
		case TakeBallState.ShowAbortChance:			// Show GFX to tell the user that they can abort what's going to happen next
			m_AbortChanceTimer -= Time.deltaTime;
			
			if (m_AbortChanceTimer <= 0)
			{
				m_TakeBallState = TakeBallState.TakeBall;
				m_Outcome = Outcome.Succeed;
			}
			else if (Input.GetButtonDown("Fire1"))
			{
				// Aborted has no case below, so the command carries on as a plain run via
				// base.UpdateExecute.
				m_TakeBallState = TakeBallState.Aborted;
				m_Outcome = Outcome.DoNothing;
				m_TimeAborted = m_Timer;
				m_EventAborted(this);
			}
			break;
		case TakeBallState.TakeBall:
			// Go forwards and take the ball
			m_TakeBallState = TakeBallState.TakingBall;
			AnimState animState = player.SetState(m_AnimState);

			if(animState is AnimStateTakeBall)
			{
				(animState as AnimStateTakeBall).takeBallFrame = player.m_TakeBallFrame;
			}

			// Vibrates only for a tackle that succeeds.
			if (this is CommandTackle && m_Outcome == Outcome.Succeed)
			{
				Hardware.Vibrate();
			}
			return false;
		case TakeBallState.TakingBall:
			return (player.m_Animation.isPlaying == false);
		}

		return base.UpdateExecute();
	}


	public override void EndExecute()
	{
		base.EndExecute();

		if (m_Outcome == Outcome.Succeed)
		{
			player.SetState(Character.AnimStateID.Celebrate);
		}

		if (m_Outcome == Outcome.Fail)
		{
			FBGameManager.instance.events.OnTackleFail(this);
		}
	}


	// Give the reciever it's last chance to give back possession
	protected void AbortTakeBall()
	{
		// Let the reciever take back the ball
		m_EventAborted(this);	
	}
}
