using UnityEngine;

/// <summary>
/// Loops the idle clip; after 5 to 10 s of standing it plays the extended idle once.
/// </summary>
public class AnimStateIdle : AnimState
{
	private float m_ExtendedIdleTimer;

	public AnimStateIdle()
	{
		m_ID = (int)Character.AnimStateID.Idle;
		m_AnimName = "Idle";
	}

	public override void Begin()
	{
		animation[m_AnimName].wrapMode = WrapMode.Loop;
		m_ExtendedIdleTimer = 5f + 5f * Random.value;
		base.Begin();
	}

	public override int Update()
	{
		m_ExtendedIdleTimer -= Time.deltaTime;
		if (m_ExtendedIdleTimer <= 0)
		{
			return (int)Character.AnimStateID.ExtendedIdle;
		}
		return -1;
	}
}
