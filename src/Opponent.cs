/*
 * Drives a computer-controlled character. It chases a ball its Vision trigger sees, tackles a
 * carrier or takes a loose ball, runs toward a fixed point while carrying, and otherwise moves to
 * a support position. Subclasses fill a shared positions list in CalculatePositions,
 * UpdatePositions rebuilds that list at most once per frame, and GetBestPosition gives each caller
 * the nearest remaining entry. Recording stops the logic and shows the vision range, and playing
 * turns both back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Opponent : Character
{
	protected Ball			m_Target;
	public Vision 			m_Vision;

	protected float			m_DistStrifeToTarget = 3f;
	protected float 		m_DistStartIdle = 0.75f;
	
	public float			m_TackleDistance  = 1f;
	
	public float m_PositioningRadius 	= 2f;
	public float m_PositioningSpeed 	= 1f;
	public float m_PositioningAccuracy 	= 1f;

	protected virtual List<Vector3> positions { get; set; }
	protected virtual int lastUpdate { get; set; }
	
	protected override void Awake() 
	{
		base.Awake();
		
		m_Target = null;
		if (m_Animation != null)
		{
			m_AnimSystem = new AnimSystem();
			m_AnimSystem.character = this;
			m_AnimSystem.AddState( new AnimStateIdle());
			m_AnimSystem.AddState( new AnimStateExtendedIdle());
			m_AnimSystem.AddState( new AnimStateMove(m_MaxSpeed));
		}
		
		if (m_Vision)
			m_Vision.gameObject.active = false;
	}

	/// <summary>
	/// The branches run in order and only one is taken: carrying wins over a target, and
	/// positioning runs only with no target and advancing time. A paused game with deltaTime 0
	/// therefore leaves idle opponents still.
	/// </summary>
	protected override void UpdateLogic()
	{
		if( m_HasBall )
		{
			MoveToTarget(new Vector3(-10, 0, 0), m_MaxSpeed, true);
		}

		else
		if( m_Target != null )
		{
			float dist = MoveToTarget(m_Target.transform.position, m_MaxSpeed, true);
			
			Character targetChar = m_Target.GetAttachedCharacter();
			// A carried ball leads to a tackle inside m_TackleDistance, and a loose one is taken
			// once CanReach allows it, which logs an interception. Either way the target is
			// cleared, so vision must pick the ball up again.
			if (targetChar)
			{
				if (dist < m_TackleDistance)
				{
					Tackle(targetChar);
					m_Target = null;
				}
			}
			else
			if (CanReach(m_Target.transform.position))
			{
				Ball ball = Ball.instance;
				AttachBall(ball);
                GameFlow flow = GameFlow.instance;
                if (flow)
                {
                    flow.LogGameEvent(GameFlow.GameEvent.BallIntercepted);
                }

				m_Target = null;
			}
		}
		else
		if (Time.deltaTime > 0)
		{
			Ball ball = Ball.instance;
			if( ball )
			{
				AIUpdateNoBall(ball);
			}
		}

		base.UpdateLogic();
	}

	public override void Reset()
	{		
		base.Reset();
		
		m_Target = null;
		
		if (m_Vision)
			m_Vision.gameObject.active = false;
		
	}
	
	/// <summary>
	/// Ignored while this opponent carries the ball; a ball held by any non-Player character, such
	/// as another opponent, is not targeted.
	/// </summary>
	void OnVisionEnter(Collider other)
	{	
		if( m_HasBall == false )
		{
			Ball ball = other.GetComponent<Ball>();
			
			if( ball )
			{
				Character character = ball.GetAttachedCharacter();
				
				if( character == null || character is Player )
				{
					m_Target = ball;
				}
			}
		}
	}
	
	void OnVisionExit(Collider other)
	{
		if( m_Target && m_Target == other.GetComponent<Ball>() )
		{
			m_Target = null;
		}
	}

	public override void StartRecording()
	{
		base.StartRecording();
		

		if (m_Vision)
		{
			m_Vision.gameObject.active = false;
			
			if (m_Indicator)
			{
				m_Indicator.transform.position = m_Vision.transform.position;
				// Makes the indicator a flat disc matching the vision range; a range of 4 gives an
				// 8 by 8 footprint.
				float radius = m_Vision.range;
				m_Indicator.transform.localScale = new Vector3(2f * radius, 0, 2f * radius);
			}
		}
		
		m_UpdateLogic = false;
		
		SetState(AnimStateID.Idle);		
	}
	
	public override void StartPlaying()
	{
		base.StartPlaying();
		
		if (m_Vision)
			m_Vision.gameObject.active = true;
		
		m_UpdateLogic = true;
	}
	
	/// <summary>
	/// Each subclass keeps lastUpdate static, so the first of its kind to update in a frame
	/// rebuilds the list and the others reuse it.
	/// </summary>
	protected void UpdatePositions()
	{
		if (Time.frameCount != lastUpdate)
		{
			lastUpdate = Time.frameCount;
			
			CalculatePositions();
		}
	}
	
	protected virtual void CalculatePositions()
	{
	
	}
	
    /// <summary>
    /// Removing the chosen point gives opponents that share a list distinct positions, handed out
    /// nearest-first in update order. Once the list is empty, Values[0] in FindClosest throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    protected virtual Vector3 GetBestPosition(Vector3 me)
    {
		Vector3 closest = FindClosest(me, positions);
		positions.Remove(closest);
		
		return closest;
    }
	
	protected Vector3 FindClosest(Vector3 target, List<Vector3> vectors)
	{
		SortedList<float, Vector3> sortedVectors = new SortedList<float, Vector3>();
		foreach( Vector3 v in vectors)
		{
			float distance = Vector3.Distance(target, v);
			// Of positions at the same distance, the first is kept.
			if (!sortedVectors.ContainsKey(distance))
				sortedVectors.Add(distance, v);
		}
		
		return sortedVectors.Values[0];
	}
	
	public virtual void AIIdle()
	{
		Vector3 dir = Ball.instance.transform.position - transform.position;			
		dir.y = 0;

		if (Quaternion.Angle(transform.rotation, Quaternion.LookRotation(dir)) > float.Epsilon)
		{
			// Turns about the vertical only, since dir.y is zeroed, at a tenth of m_RotateSpeed
			// degrees per second.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), 0.1f * m_RotateSpeed * Time.deltaTime);
		}
	}
	
    public virtual void AIUpdateNoBall(Ball ball)
	{
		UpdatePositions();
		
		Vector3 target = GetBestPosition(position);
		float dist = Vector3.Distance(position, target);
		// There are three bands: beyond 3 it runs, between 0.75 and 3 it strafes while facing the
		// ball, and closer than that it idles. A target 2 away is strafed to.
		if (dist > m_DistStrifeToTarget)
		{
			MoveToTarget(target, m_MaxSpeed, true);
		}
		else
		if (dist > m_DistStartIdle)
		{
			StrafeToTarget(target, ToBall(), m_MaxSpeed);
		}
		else
		{
			AIIdle();
		}
	}
}
