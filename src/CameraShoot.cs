/*
 * Moves the main camera to a point above and behind a shooting player, looking at the look target,
 * while blending the field of view toward m_FovAtShoot. InitBeginEnd must run first: it captures
 * the current pose and field of view and stores the shooter. Animate then recomputes the end pose
 * on each call so it tracks the shooter's movement.
 */
using UnityEngine;

public class CameraShoot : CameraAnimate
{
	float m_FovNorm;

	GameObject m_Shooter;

	public float m_HeightOffset;
	public float m_BackOffset;
	public float m_FovAtShoot;

	public override void Awake()
	{
		base.Awake();

		m_Behaviour = Behaviour.DefaultOn;

		m_SmoothTime = 0.2f;
	}

	public override void InitBeginEnd(GameObject player)
	{
		m_FovNorm = Camera.main.fieldOfView;

		m_Begin.position = Camera.main.transform.position;
		m_Begin.rotation = Camera.main.transform.rotation;

		m_End.position = player.transform.position + Vector3.up * m_HeightOffset;

		var lookDirection = m_LookTarget.transform.position - m_End.position;
		lookDirection.Normalize();

		m_End.rotation = Quaternion.LookRotation(lookDirection);
		// Backs the camera off along the line to the target, leaving it m_BackOffset units behind
		// the raised point.
		m_End.position -= lookDirection * m_BackOffset;

		m_Shooter = player;
	}

	public override void Animate()
	{
		if (m_Shooter)
		{			
			m_End.position = m_Shooter.transform.position + Vector3.up * m_HeightOffset;

			var lookDirection = m_LookTarget.transform.position - m_End.position;
			lookDirection.Normalize();

			m_End.rotation = Quaternion.LookRotation(lookDirection);
			m_End.position -= lookDirection * m_BackOffset;
		}

		base.Animate();
	}

	public override void AnimateExtra(float param)
	{
		// param 0 gives the field of view captured at init and 1 gives m_FovAtShoot: 60 to 30 at
		// param 0.5 gives 45.
		Camera.main.fieldOfView = m_FovNorm + param * (m_FovAtShoot - m_FovNorm);
	}
}
