/*
 * Turns a look bone in LateUpdate, after animation has posed it, toward the ball, toward a point
 * ahead when carrying the ball, or toward a forced target. The turn is a yaw relative to the
 * body's forward direction, limited to ±90°. It blends in and out at 5 per second, so a full fade
 * takes 0.2 seconds.
 */
using UnityEngine;

public class CharacterLook : MonoBehaviour
{
	Character character
	{
		get
		{
			// Looked up on every access, not cached.
			return GetComponent<Character>();
		}
	}

	const float m_FOV = 90f;

	public Transform m_LookBone;

	private float m_Influence = 0; //between 0 and 1
	const float m_InterpSpeed = 5;

	public Vector3 forceTargetPosition
	{
		get;
		set;
	}

	void LateUpdate()
	{
		if (m_LookBone != null)
		{
			bool isLooking = false;
			float angle = 0;
			AnimState curState = character.CurrentState();
			if (curState != null && curState.canRotateHead)
			{
				Vector3 facingTarget = Ball.instance.transform.position;
				if (character.hasBall)
				{
					facingTarget = character.transform.position + 2f * character.transform.forward;
				}

				// A zero vector means no forced target. It is cleared after use, so it must be set
				// again every frame.
				if (forceTargetPosition.sqrMagnitude > 0f)
				{
					facingTarget = forceTargetPosition;
					forceTargetPosition = Vector3.zero;
				}

				var toTarget = facingTarget - m_LookBone.position;

				toTarget.y = 0;

				angle = FZMath.SignedAngle(character.transform.forward, toTarget);

				// Past 90°, influence fades out while the angle is held at the limit, so the head
				// eases back from the edge.
				if (Mathf.Abs(angle) < m_FOV)
				{
					isLooking = true;
				}
				else
				{
					angle = Mathf.Clamp(angle, -m_FOV, m_FOV);
				}
			}

			if (isLooking)
			{
				m_Influence += m_InterpSpeed * Time.deltaTime;
			}
			else
			{
				m_Influence -= m_InterpSpeed * Time.deltaTime;
			}
			m_Influence = Mathf.Clamp(m_Influence, 0, 1);

			if (m_Influence > 0)
			{
				Quaternion yawedRotation = Quaternion.AngleAxis(angle, Vector3.up) * m_LookBone.rotation;

				// Influence 0.5 applies half the yaw on top of the animated rotation.
				m_LookBone.rotation = Quaternion.Slerp(m_LookBone.rotation, yawedRotation, m_Influence);
			}
		}
	}
}
