using UnityEngine;

/// <summary>
/// A kick: the kicker turns to target while the clip plays, and the foot meets the ball shotDelay
/// seconds in.
/// </summary>
public class AnimStatePass : AnimStateOneShot
{
	// Seconds into the clip, at speed 1, when the foot meets the ball.
	protected float m_KickTime = 0.15f;

	public AnimStatePass()
	{
		m_ID = (int)Character.AnimStateID.Pass;
		m_AnimName = "Pass";
	}

	public Vector3 target { get; set; }

	public float shotDelay
	{
		get
		{
			float speed = animation[m_CurrentAnimName].speed;
			return speed > 0 ? m_KickTime / speed : m_KickTime;
		}
	}

	public override int Update()
	{
		TurnTowards(target - animSystem.character.position, 720f);
		return base.Update();
	}
}
