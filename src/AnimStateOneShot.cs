using UnityEngine;

/// <summary>
/// Plays its clip once from the start, then returns to Idle. Character queues states asked for
/// meanwhile and enters them afterwards.
/// </summary>
public class AnimStateOneShot : AnimState
{
	public AnimStateOneShot()
	{
	}

	public AnimStateOneShot(Character.AnimStateID id, string animName)
	{
		m_ID = (int)id;
		m_AnimName = animName;
	}

	public override bool canRotateHead { get { return false; } }

	public override void Begin()
	{
		AnimationState state = animation[m_AnimName];
		state.wrapMode = WrapMode.Once;
		state.time = 0;
		base.Begin();
	}

	public override int Update()
	{
		if (!animation.isPlaying)
		{
			return (int)Character.AnimStateID.Idle;
		}
		return -1;
	}
}
