using UnityEngine;

/// <summary>
/// Runs, strafes or backpedals by the character's measured velocity against facingDirection, and
/// stands when it does not move. The clip speed is the speed as a share of the max speed, eased so
/// that a run builds up.
/// </summary>
public class AnimStateMove : AnimState
{
	private float m_MaxSpeed;
	private float m_SpeedPercentage;

	public AnimStateMove(float maxSpeed)
	{
		m_ID = (int)Character.AnimStateID.Move;
		m_AnimName = "Run";
		m_MaxSpeed = maxSpeed;
	}

	/// <summary>
	/// Set by StrafeToTarget on each frame it moves; zero means facing where it runs.
	/// </summary>
	public Vector3 facingDirection { get; set; }

	/// <summary>
	/// Carries a speed over into the next Begin, as after a turn, instead of building up from 0.
	/// </summary>
	public void ForcePreviousSpeedPercentage(float percentage)
	{
		m_SpeedPercentage = percentage;
	}

	public override void Begin()
	{
		animation[m_AnimName].wrapMode = WrapMode.Loop;
		base.Begin();
	}

	public override int Update()
	{
		Vector3 velocity = animSystem.character.GetVelocity();
		velocity.y = 0;

		// Eased at 4 per second, so standing to full speed takes a quarter of a second.
		m_SpeedPercentage = Mathf.MoveTowards(m_SpeedPercentage, Mathf.Clamp(velocity.magnitude / m_MaxSpeed, 0, 1), 4f * Time.deltaTime);

		string animName = m_AnimName;
		float speed = m_SpeedPercentage;
		if (velocity.sqrMagnitude < 0.01f)
		{
			animName = "Idle";
			speed = 1;
		}
		else if (facingDirection.sqrMagnitude > 0)
		{
			// More than 45° between facing and velocity strafes, more than 135° backpedals.
			float angle = FZMath.SignedAngle(facingDirection, velocity);
			if (Mathf.Abs(angle) > 135)
			{
				animName = "Run_Back";
			}
			else if (angle > 45)
			{
				animName = "Strafe_Right";
			}
			else if (angle < -45)
			{
				animName = "Strafe_Left";
			}
		}
		facingDirection = Vector3.zero;

		if (animName != m_CurrentAnimName)
		{
			animation[animName].wrapMode = WrapMode.Loop;
			Play(animName);
		}
		animation[animName].speed = speed;
		return -1;
	}

	public override void End()
	{
		m_SpeedPercentage = 0;
		base.End();
	}
}
