using UnityEngine;

// Curve Shot
// The curve shot curves the ball slightly depending on its input (left =>right >=) when the player shoots.
public class CommandCurveShot : CommandShoot
{
	public 	ProceduralLine		m_CurvedLine;								// Visual aid for record period

	protected float				m_CurveSide			= 1.0f;									// The side the bend will occur (left or right)

	public TimingElement 		timingElement			{ get { return GetComponent<TimingElement>(); } }
	
	public override void StartRecord(Vector3 startPosition)
	{
		base.StartRecord(startPosition);
		
		if(timingElement)
			{ timingElement.StartTiming(); }
	}
	
	public override Command.RecordResult UpdateRecord()
	{
		// The angle is reset each frame, so it only becomes non-zero while the target is still
		// being chosen.
		m_CurveAngle								= 0.0f;
		Command.RecordResult result 				= base.UpdateRecord();	
		
		if(result == Command.RecordResult.NotDone && !isTargetChosen)
		{
			// This must come after the parent record update as there we call ConstrainedTargetPosition
			if(timingElement)
				{ timingElement.UpdateTiming(); }
			
			DetermineCurveSide();

			// The curve is ±20 degrees, toward the side away from the nearest opponent.
			m_CurveAngle							= 20.0f * m_CurveSide;

			RenderTrajectory(m_CurvedLine);
		}
		
		return result;
	}

    public override void StartExecute()
    {
        // This is set again because UpdateRecord may have left the angle at zero once a target was
        // chosen.
        m_CurveAngle = 20.0f * m_CurveSide;

        base.StartExecute();
    }
	
	private void DetermineCurveSide()
	{
		m_CurveSide									= OnWhichSideOfOpponent();
	}
}
