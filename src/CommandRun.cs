/*
 * Moves a player to a target over the command's duration, recomputing speed every frame from the
 * remaining distance and time. Each frame it either strafes with a chosen facing or runs plainly.
 * When the runner carries the ball, it keeps a ball spot ahead of the feet and feeds it to the
 * ball as an offset. Commands are either recorded or built at runtime through Make and Setup. An
 * override duration, set by Setup or by a pass, replaces m_Time. Undo moves the player back and
 * returns a ball gained during the run to its previous carrier.
 */
using System;
using System.Collections;
using UnityEngine;

public class CommandRun : CommandTarget
{
	protected float m_Speed;

	private Transform m_FacingTarget;

	private bool m_RunWithBall;

	private Vector3 m_BallPosition;

	/// <summary>
	/// Values of zero or less mean no override, so m_Time is used.
	/// </summary>
	private float m_OverrideTime = -1f;

	public override BaseType baseType
	{
		get
		{
			return BaseType.Run;
		}
	}

	public float overrideTime
	{
		set
		{
			m_OverrideTime = value;
		}
	}

	public static CommandRun RunBetween(Player start, Vector3 stop, float time, Transform facingTarget = null)
	{
		CommandRun commandRun = Make<CommandRun>();
		commandRun.Setup(start, stop, time, facingTarget);
		return commandRun;
	}

	protected static T Make<T>() where T : CommandRun
	{
		GameObject gameObject = new GameObject("temp");
		// Each command lives on its own new GameObject, and adding the component runs its Awake
		// before Setup.
		return gameObject.AddComponent<T>();
	}

	protected void Setup(Player start, Vector3 stop, float time, Transform facingTarget = null)
	{
		player = start;
		m_OverrideTime = time;
		m_TargetPosition = stop;
		m_FacingTarget = facingTarget;
	}

	protected override void Awake()
	{
		base.Awake();
		m_OpposingGridMoveType = GridMove.Type.Tackle;
		m_MinRecordTime = 0.2f;
	}

	public override void StartRecord(Vector3 startPosition)
	{
		base.StartRecord(startPosition);
		m_RunWithBall = player.hasBall;
	}

	public override void StartExecute()
	{
		float time = ((m_OverrideTime > 0f) ? m_OverrideTime : m_Time);
		float distance = FZMath.HorizontalDistance(m_TargetPosition, player.transform.position);
		// Horizontal speed over the whole run, e.g. 10 units in 2.5 s gives 4 units/s; PerformRun
		// recomputes it every frame.
		m_Speed = distance / time;
		if (player.m_ParticleTrail != null)
		{
			player.m_ParticleTrail.emit = true;
		}
		if (audio)
		{
			audio.Play();
		}
		base.StartExecute();
		FBGameManager.instance.events.OnRunMade(player);
		if (player.hasBall)
		{
			Vector3 direction = m_TargetPosition - player.transform.position;
			direction.y = 0f;
			direction.Normalize();
			float angle = Vector3.Angle(player.transform.forward, direction);
			// A turn of more than 45 degrees with the ball first tries a turn animation toward the
			// run direction.
			if (angle > 45f)
			{
				AnimStateTurn animStateTurn = player.GetState(Character.AnimStateID.Turn) as AnimStateTurn;
				if (animStateTurn != null)
				{
					animStateTurn.moveDirection = direction;
				}
				player.TrySetState(Character.AnimStateID.Turn);
			}
			m_BallPosition = Ball.instance.transform.position;
		}
	}

	public override bool UpdateExecute()
	{
		PerformRun();
		return base.UpdateExecute();
	}

	public override void EndExecute()
	{
		if (audio)
		{
			audio.Stop();
		}
		player.SetState(Character.AnimStateID.Idle);
		if (player.m_ParticleTrail != null)
		{
			player.m_ParticleTrail.emit = false;
		}
		base.EndExecute();
	}

	protected override Vector3 ConstrainTargetPosition(Vector3 targetPos)
	{
		targetPos = base.ConstrainTargetPosition(targetPos);
		Player carrier = Ball.instance.GetAttachedCharacter() as Player;
		if (carrier != null && carrier != player)
		{
			CommandPass commandPass = carrier.LastCommand() as CommandPass;
			if (commandPass != null)
			{
				bool receives = false;
				Vector3 passTargetPosition = commandPass.targetPosition;
				// Mirrors CommandPass's receiver test from the runner's side. If this run ends
				// within reach of the carrier's pass aim, the pass is redirected to this player.
				// If this player was the receiver and moves away, it is dropped.
				if (FZMath.HorizontalDistance(passTargetPosition, transform.position) <= totalMaxDistance + player.m_BallReachHorizontal)
				{
					float distance = FZMath.HorizontalDistance(passTargetPosition, targetPos);
					if (distance < player.m_BallReachHorizontal)
					{
						receives = true;
					}
				}
				if (receives)
				{
					commandPass.passTarget = player;
				}
				else if (commandPass.passTarget == player)
				{
					commandPass.passTarget = null;
				}
			}
		}
		return targetPos;
	}

	protected virtual bool PerformRun()
	{
		float timeLeft = m_Timer;
		if (m_OverrideTime > 0f)
		{
			// With an override, the time left is the override minus the elapsed time, e.g. m_Time
			// 3, override 2.5 and 1 s elapsed leave 1.5 s.
			timeLeft = m_OverrideTime - (m_Time - m_Timer);
		}
		if (timeLeft <= 0f)
		{
			return true;
		}
		if (player.CurrentState() != null && player.CurrentState().ID == (int)Character.AnimStateID.ReceivePass)
		{
			m_BallPosition = Ball.instance.transform.position;
			return false;
		}
		bool fast = m_Speed > 3f;
		bool hasForcedFacing = !player.forcedFacing.Equals(Vector3.zero);
		float distance = FZMath.HorizontalDistance(player.position, m_TargetPosition);
		float speed = (m_Speed = distance / timeLeft);
		bool nearTarget = distance < 3f;
		// The player strafes when a facing is forced, when within 3 units of the target, or on a
		// slow run (3 units/s or less) without the ball; otherwise the player turns and runs.
		if (hasForcedFacing || nearTarget || (!fast && !player.hasBall))
		{
			Vector3 facing;
			if (hasForcedFacing)
			{
				facing = player.forcedFacing;
			}
			else
			{
				Vector3 lookAt;
				if (m_FacingTarget != null)
				{
					lookAt = m_FacingTarget.position;
				}
				else if (player.hasBall)
				{
					lookAt = m_TargetPosition;
				}
				else
				{
					lookAt = Ball.instance.transform.position;
				}
				facing = lookAt - player.position;
				facing.y = 0f;
				facing.Normalize();
			}
			if (nearTarget)
			{
				player.StrafeToTarget(m_TargetPosition, facing, speed, 480f);
			}
			else
			{
				player.StrafeToTarget(m_TargetPosition, facing, speed);
			}
		}
		else
		{
			player.MoveToTarget(m_TargetPosition, speed, true);
		}
		if (player.hasBall)
		{
			Ball ball = Ball.instance;
			Vector3 position = player.m_AnimPropBone.position;
			if (FZMath.HorizontalDistance(m_BallPosition, position) < 0.2f)
			{
				Vector3 toTarget = m_TargetPosition - position;
				float magnitude = toTarget.magnitude;
				// When the ball bone reaches the stored ball spot (within 0.2), the spot is pushed
				// toward the target by half a second of travel or the rest of the way, whichever
				// is shorter; at 4 units/s that is 2 units.
				m_BallPosition = position + Mathf.Min(magnitude, speed * 0.5f) * (toTarget / magnitude);
			}
			Vector3 toBall = m_BallPosition - position;
			// Only the part of the offset along the player's forward is passed to the ball.
			ball.additionalOffset = Vector3.Dot(toBall, player.transform.forward);
		}
		return false;
	}

	protected override IEnumerator UndoSequence(Action callback)
	{
		if (m_TargetIndicator != null)
		{
			bool movePlayer = m_State == State.FinishedExecuting;
			yield return StartCoroutine(UndoSequence(movePlayer, player.m_UndoFX));
		}
		else
		{
			float timeStep = Time.deltaTime;
			// Without a target indicator, the player slides back at 25 units/s until within 0.5
			// units of the command's position and is then snapped to it.
			do
			{
				player.transform.position = Vector3.MoveTowards(player.transform.position, transform.position, 25f * timeStep);
				yield return new WaitForSeconds(timeStep);
			}
			while (Vector3.Distance(player.transform.position, transform.position) > 0.5f);
		}
		player.transform.position = transform.position;
		// A ball picked up during a run that began without one goes back to its last carrier.
		if (!m_RunWithBall && player.hasBall)
		{
			Ball ball = Ball.instance;
			if (ball && ball.lastBallCarier)
			{
				Player prevPlayer = ball.lastBallCarier;
				player.DetachBall();
				prevPlayer.AttachBall(ball);
			}
		}
		yield return StartCoroutine(base.UndoSequence(callback));
	}
}
