/*
 * Turn-on-the-spot clip chosen from the signed angle to moveDirection. The part of the angle the
 * clip doesn't cover is spread over the clip's length as extra yaw. When the clip stops, Update
 * sets the move state to full speed and returns the move ID; it returns -1 while the clip plays.
 */
using UnityEngine;

public class AnimStateTurn : AnimStateOneShot
{	
	protected float m_TurnCompensation;
	
	public AnimStateTurn()
	{
		m_ID = (int)Character.AnimStateID.Turn;
		m_AnimName = "Turn_Back";
		m_StripAnimMotion = true;
		m_BlendTime = 0.1f;
	}

	public Vector3 moveDirection { get; set; }


	public override void Begin()
	{
		float turnAngle = 45;
		float angle = FZMath.SignedAngle(animSystem.character.transform.forward, moveDirection);
		// E.g. 150 degrees picks Turn_Back at 180, leaving -30 to add; -60 picks Turn_Left at -90,
		// leaving +30.
		if(Mathf.Abs(angle) > 135)
		{
			m_AnimName = "Turn_Back";
			turnAngle = angle < 0 ? -180 : 180;
		}
		else if(angle < 0)
		{
			m_AnimName = "Turn_Left";	
			turnAngle = -90;
		}	
		else
		{
			m_AnimName = "Turn_Right";
			turnAngle = 90;
		}
		
		float animLength = animation[m_AnimName].length;
		float turnRemaining = angle - turnAngle;
		// Degrees per second, applied in Update scaled by frame time; e.g. -30 over a 1 s clip is
		// -30 per second.
		m_TurnCompensation = turnRemaining / animLength;
		base.Begin();
	}
	
	public override int Update()
	{
		animSystem.character.transform.Rotate(new Vector3(0, m_TurnCompensation * Time.deltaTime, 0));
		if(!animation.isPlaying)
		{
			var state = animSystem.GetState((int)Character.AnimStateID.Move) as AnimStateMove;
			if(state != null)
				state.ForcePreviousSpeedPercentage(1.0f);
			return (int)Character.AnimStateID.Move;
		}
		return -1;
	}
}
