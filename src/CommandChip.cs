/*
 * Builds a chip pass on top of CommandPass: while recording it solves a velocity that carries the
 * ball from the player to the target in m_Time seconds and samples that arc onto m_CurvedLine. An
 * optional TimingElement on the same object is started with recording and updated every record
 * frame. The velocity is solved again at the end of recording, and during flight it is re-aimed
 * from the ball's position using the time left.
 */
using UnityEngine;

public class CommandChip : CommandPass
{
	public 	ProceduralLine		m_CurvedLine;

	public TimingElement 		timingElement			{ get { return GetComponent<TimingElement>(); } }
	public override ProceduralLine mainLineRenderer 	{ get { return m_CurvedLine; } }
				
	public override void StartRecord(Vector3 startPosition)
	{
		base.StartRecord(startPosition);
		
		if(timingElement)
			{ timingElement.StartTiming(); }
	}
	
	public override Command.RecordResult UpdateRecord()
	{		
		Command.RecordResult result 				= base.UpdateRecord();
		
		// This must come after the parent record update as there we call ConstrainedTargetPosition
		if(timingElement)
			{ timingElement.UpdateTiming(); }
		
		// curved line
		m_Velocity 									= Trajectory.VelocityFromTime(player.transform.position, m_TargetPosition, m_Time);
		
		if(m_CurvedLine)
		{
			int numPositions						= 10;
			int i 									= 0;
			// Ten points over m_Time give nine equal steps; with m_Time 1.5 each step is about
			// 0.167 seconds, so t runs 0, 0.167, … up to 1.5.
			float tIncrement 						= m_Time / (numPositions - 1);
			m_CurvedLine.SetPointCount(numPositions);

			for(float t = 0.0f; t <= m_Time; t += tIncrement)
			{
				Vector3 p 							= Trajectory.PositionAtTime(transform.position, m_Velocity, t);	
				m_CurvedLine.SetPosition(i++, p);
			}
		}
		
		return result;
	}
	
	public override void EndRecord(bool previewMode)
	{
		base.EndRecord(previewMode);
		
		// Solved again after the base end-of-record step, so the velocity aims at whatever target
		// position that step leaves behind.
		m_Velocity 									= Trajectory.VelocityFromTime(player.transform.position, m_TargetPosition, m_Time);
	}
	
	protected override void PlayAnim()
	{
		player.SetState(Character.AnimStateID.Chip);
	}
	
	// Do we need to update velocity each frame/update?
	protected override Vector3 RecalculateVelocity()
	{
		// Aims from the ball's current position with m_Timer, the time remaining, so the ball
		// still reaches the target when the timer runs out; the returned vector is always zero.
		m_Velocity									= Trajectory.VelocityFromTime(Ball.instance.transform.position, m_TargetPosition, m_Timer);
		return Vector3.zero;
	}
}
