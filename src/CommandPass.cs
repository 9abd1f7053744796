/*
 * Implements a ball pass. During recording it locks the aim onto the nearest other player able to
 * reach it. During execution it plays the pass animation, waits for the animation's shot delay,
 * kicks the ball with a decelerating velocity, and switches the receiver into ReceivePass once the
 * ball comes within reach. passTarget is shared with CommandRun, whose ConstrainTargetPosition can
 * set or clear it from the receiving side. At the end the ball goes to the receiver, or stops and
 * logs a miss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CommandPass : CommandTarget
{
	protected float m_ShootDelay = 0.15f;

	protected Vector3 m_Velocity;

	protected bool m_ShotPerformed;

	protected Player m_PassTarget;

	public override BaseType baseType
	{
		get
		{
			return BaseType.Pass;
		}
	}

	public Player passTarget
	{
		get
		{
			return m_PassTarget;
		}
		set
		{
			if (m_PassTarget != value)
			{
				m_PassTarget = value;
				Color color = m_TargetIndicator.renderer.material.color;
				// Alpha 1 marks a locked receiver and 0.3 an open pass; the indicator and the main
				// line share the color.
				color.a = ((value != null) ? 1f : 0.3f);
				m_TargetIndicator.renderer.material.color = color;
				mainLineRenderer.renderer.material.color = color;
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_OpposingGridMoveType = GridMove.Type.Intercept;
	}

	public override void StartExecute()
	{
		base.StartExecute();
		FBGameManager.instance.events.OnPassMade(player);
		PlayAnim();
		m_ShotPerformed = false;
		if (passTarget != null)
		{
			CommandRun commandRun = passTarget.LastCommand() as CommandRun;
			if (commandRun != null)
			{
				// The receiver's last run takes the pass time minus 0.5 s as its duration, e.g.
				// 2.5 s for a 3 s pass.
				commandRun.overrideTime = m_Time - 0.5f;
			}
		}
	}

	public override bool UpdateExecute()
	{
		if (!m_ShotPerformed)
		{
			// m_Timer counts down from m_Time, so this compares elapsed time with the shot delay.
			if (m_Time - m_Timer > m_ShootDelay)
			{
				PerformShot();
				m_ShotPerformed = true;
			}
		}
		else if (passTarget != null)
		{
			Ball ball = Ball.instance;
			if (!ball.IsAttached())
			{
				Vector3 to = ball.transform.position;
				// Looks three frames ahead along the ball's velocity so the receive animation
				// starts slightly before contact.
				to += ball.velocity * (Time.deltaTime * 3f);
				if (passTarget.CanReach(to))
				{
					passTarget.SetState(Character.AnimStateID.ReceivePass);
				}
			}
		}
		return base.UpdateExecute();
	}

	public override void EndExecute()
	{
		base.EndExecute();
		Ball ball = Ball.instance;
		if (passTarget != null)
		{
			if (!ball.IsAttached())
			{
				passTarget.AttachBall(ball);
			}
		}
		else if (!ball.IsAttached())
		{
			ball.Stop();
			GameFlow flow = GameFlow.instance;
			if (flow)
			{
				flow.LogGameEvent(GameFlow.GameEvent.BallMissed);
			}
		}
	}

	public override void StartRecord(Vector3 startPosition)
	{
		base.StartRecord(startPosition);
		passTarget = null;
	}

	public override RecordResult UpdateRecord()
	{
		RecordResult result = base.UpdateRecord();
		m_Velocity = (m_TargetPosition - player.transform.position) / m_Time;
		return result;
	}

	public override void EndRecord(bool previewMode)
	{
		if (!previewMode)
		{
			Ball ball = player.DetachBall();
			if (ball)
			{
				ball.transform.position = m_TargetPosition;
			}
		}
		base.EndRecord(previewMode);
	}

	protected override Vector3 ConstrainTargetPosition(Vector3 targetPos)
	{
		passTarget = null;
		targetPos = base.ConstrainTargetPosition(targetPos);
		// A receiver's position after the round must lie within the passer's maximum range plus
		// ball reach of this command's position, and within its own reach of the aim point; the
		// closest such player wins.
		IEnumerable<Player> players = Character.players.Select(p => p as Player);
		if (players != null)
		{
			float closestDistance = float.PositiveInfinity;
			foreach (Player receiver in players)
			{
				if (receiver != player)
				{
					Vector3 position = receiver.PositionAfterRound();
					if (FZMath.HorizontalDistance(position, transform.position) <= totalMaxDistance + player.m_BallReachHorizontal)
					{
						float distance = FZMath.HorizontalDistance(position, targetPos);
						if (distance < receiver.m_BallReachHorizontal && distance < closestDistance)
						{
							closestDistance = distance;
							passTarget = receiver;
						}
					}
				}
			}
		}
		return targetPos;
	}

	protected virtual Vector3 RecalculateVelocity()
	{
		Vector3 position = Ball.instance.transform.position;
		Vector3 displacement = m_TargetPosition - position;
		Vector3 acceleration = -8f * displacement.normalized;
		if (passTarget == null)
		{
			displacement *= 0.8f;
		}
		else
		{
			acceleration *= 1f;
		}
		// Solves d = v·t + ½·a·t² for v with the remaining time and a fixed deceleration of 8,
		// e.g. d = 10 and t = 2 give v = (10 + 16) / 2 = 13. Without a receiver the distance is
		// cut to 80 percent.
		m_Velocity = (displacement - 0.5f * acceleration * m_Timer * m_Timer) / m_Timer;
		return acceleration;
	}

	protected virtual void PerformShot()
	{
		LineUpTarget();
		Vector3 acceleration = RecalculateVelocity();
		if (player.ShootBall(m_Velocity))
		{
			Ball.instance.acceleration = acceleration;
		}
		if (audio)
		{
			audio.Play();
		}
	}

	public override bool CanBeUsedBy(Player player)
	{
		if (base.CanBeUsedBy(player) && player.hasBall)
		{
			return true;
		}
		return false;
	}

	public void LineUpTarget()
	{
		if (m_PassTarget != null)
		{
			m_TargetPosition = m_PassTarget.PositionAfterRound();
		}
	}

	protected virtual void PlayAnim()
	{
		AnimStatePass animStatePass = player.GetState(Character.AnimStateID.Pass) as AnimStatePass;
		if (animStatePass != null)
		{
			animStatePass.target = targetPosition;
		}
		// The target is set on the state before entering it, and the shot delay is read back from
		// the state that SetState returns.
		animStatePass = player.SetState(Character.AnimStateID.Pass) as AnimStatePass;
		if (animStatePass != null)
		{
			m_ShootDelay = animStatePass.shotDelay;
		}
	}

	protected override IEnumerator UndoSequence(Action callback)
	{
		// After the undo effect, the ball is taken from whoever holds it and returned to the
		// passer before the base undo runs.
		yield return StartCoroutine(UndoSequence(false, player.m_UndoPassFX));
		Ball ball = Ball.instance;
		if (ball)
		{
			Character attachedCharacter = ball.GetAttachedCharacter();
			if (attachedCharacter)
			{
				attachedCharacter.DetachBall();
			}
			player.AttachBall(ball);
		}
		yield return StartCoroutine(base.UndoSequence(callback));
	}
}
