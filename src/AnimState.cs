using UnityEngine;

/// <summary>
/// One animation state of a character: Begin cross-fades to m_AnimName over m_BlendTime. With
/// m_StripAnimMotion the clip moves the root bone, and End hands that motion to the character, so
/// the next clip starts where this one left off.
/// </summary>
public class AnimState : FBState
{
	protected string m_AnimName;
	protected string m_CurrentAnimName;
	protected bool m_StripAnimMotion;
	protected float m_BlendTime = 0.3f;

	private float m_RootStartAngle;

	public AnimSystem animSystem { get; set; }

	public Animation animation { get { return animSystem.character.m_Animation; } }

	/// <summary>
	/// CharacterLook turns the head only while this is true.
	/// </summary>
	public virtual bool canRotateHead { get { return true; } }

	/// <summary>
	/// Called once the state is registered; until its first Begin the state names its own clip.
	/// </summary>
	public virtual void Init()
	{
		m_CurrentAnimName = m_AnimName;
	}

	public override void Begin()
	{
		if (m_StripAnimMotion)
		{
			m_RootStartAngle = RootAngle();
		}
		Play(m_AnimName);
	}

	public override void End()
	{
		Character character = animSystem.character;
		if (m_StripAnimMotion && character.m_RootBone != null)
		{
			// The character moves under the root bone and turns as far as the clip turned it;
			// a strip of 1 is applied in this frame's LateUpdate.
			Vector3 rootPosition = character.m_RootBone.position;
			rootPosition.y = character.position.y;
			character.desiredPos = rootPosition;
			character.desiredRot = Quaternion.AngleAxis(RootAngle() - m_RootStartAngle, Vector3.up) * character.transform.rotation;
			character.applyMotionStrip = 1;
		}
	}

	protected void Play(string animName)
	{
		m_CurrentAnimName = animName;
		animation.CrossFade(animName, m_BlendTime);
		animSystem.OnAnimPlay(animName);
	}

	protected void TurnTowards(Vector3 direction, float degreesPerSecond)
	{
		direction.y = 0;
		if (direction.sqrMagnitude > 0)
		{
			Transform transform = animSystem.character.transform;
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), degreesPerSecond * Time.deltaTime);
		}
	}

	// Yaw of the root bone against the character's facing, so turns made by code do not count.
	float RootAngle()
	{
		Transform rootBone = animSystem.character.m_RootBone;
		if (rootBone == null)
		{
			return 0;
		}
		Vector3 forward = rootBone.forward;
		forward.y = 0;
		return FZMath.SignedAngle(animSystem.character.transform.forward, forward);
	}
}
