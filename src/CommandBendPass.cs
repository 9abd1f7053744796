using UnityEngine;

// Bend pass adds a Magnus effect to the pass
public class CommandBendPass : CommandPass
{
	public 	ProceduralLine		m_CurvedLine;

	protected Vector3			m_Acceleration;

	/// <summary>
	/// tan(20°) is about 0.364 of the horizontal speed, pushed sideways.
	/// </summary>
	protected float				m_CurveAngle		= 20.0f;								// The angle +/- from target it will bend
	protected float				m_CurveSide			= 1.0f;									// The side the bend will occur (left or right)


	public override Command.RecordResult UpdateRecord()
	{
		Command.RecordResult result 				= base.UpdateRecord();
		
		if(result == Command.RecordResult.NotDone)
		{
			DetermineCurveSide();
			CalculateVelocityAndAcceleration();
			
			// Curved line renderer
			if(m_CurvedLine)
			{
				int numPositions					= 10;
				int i 								= 0;
				// 10 samples over m_Time: with 1.5 s, that is a step of about 0.167 s.
				float tIncrement 					= m_Time / (numPositions - 1);
				m_CurvedLine.SetPointCount(numPositions);
				
				for(float t = 0.0f; t <= m_Time; t += tIncrement)
				{
					Vector3 positionAtTime 			= Trajectory.PositionAtTime(transform.position, m_Velocity, m_Acceleration, t);	
					m_CurvedLine.SetPosition(i++, positionAtTime);
				}
			}
		}
		
		return result;
	}
	
    public override void EndExecute()
    {
        base.EndExecute();

        // Gravity was switched off at the kick, so it is restored here.
        Ball.instance.rigidbody.useGravity = true;
    }



    protected override void PerformShot()
	{
        //IMPORTANT: Returns false if kicked failed so we don't set remove 
        //-overlay command as this is broken, but don't remove it from command lists (KEEP FOR REDO/APPLY COMMANDS TO BALL)
        CalculateVelocityAndAcceleration();
        bool kickCompleted                                 = player.ShootBall(m_Velocity);

        if (kickCompleted)
        {
            // The ball applies its own acceleration, including the vertical part, so Unity gravity
            // is turned off to avoid applying it twice.
            Ball.instance.acceleration = m_Acceleration;
            Ball.instance.rigidbody.useGravity = false;
        }
	}
	
	private void DetermineCurveSide()
	{
		m_CurveSide									= OnWhichSideOfOpponent();
	}
	
	private void CalculateVelocityAndAcceleration()
	{
		// add in the spin
		float constantYAcceleration					= 0.5f * Physics.gravity.y;

		m_Velocity 									= Trajectory.VelocityFromTime(player.transform.position, m_TargetPosition, m_Time, constantYAcceleration);

		// lets build the spin vector, initially we make it perpendicular to the horizontal direction of the shot / throw.
		Vector3 horizntalVelocity 					= m_Velocity;
		horizntalVelocity.y 						= 0.0f;
		Vector3 direction 							= Vector3.Cross(horizntalVelocity.normalized, Vector3.up);

		// Now rotate around that vector by the CurveAngle and times by the horizontal velocity component.
		Vector3 spinVector 							= m_CurveSide * direction * horizntalVelocity.magnitude * Mathf.Tan(Mathf.Deg2Rad * m_CurveAngle);
		m_Velocity 									+= spinVector;
		// The sideways pull is 2 × spin / m_Time, which brings the sideways offset back to zero at
		// m_Time. For example, spin 3.64 with m_Time 1.5 gives about 4.85, and the ball lands on
		// the target.
		m_Acceleration								= -1.0f * spinVector / (0.5f * m_Time);
		m_Acceleration.y 							= constantYAcceleration;
	}
	
    protected override void PlayAnim()
	{
		AnimStateSided animState = player.GetState(Character.AnimStateID.BendPass) as AnimStateSided;
		// The animation side follows the bend side.
		if(animState != null)
			{ animState.SetSide(m_CurveSide < 0.0f ? "Left" : "Right"); }
		
		player.SetState(Character.AnimStateID.BendPass);
	}
}
