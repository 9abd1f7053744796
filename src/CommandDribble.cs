using UnityEngine;

/// <summary>
/// A run that switches into a sided dribble animation when a tackle is aborted, then falls back to
/// normal running once that animation ends.
/// </summary>
public class CommandDribble : CommandRun
{
	public ProceduralLine m_CurvedLine;
	protected DribbleState m_DribbleState;

	protected enum DribbleState
	{
		StartRun,
		Dribble,
		EndRun
	}

	public TimingElement timingElement
	{
		get
		{
			return GetComponent<TimingElement>();
		}
	}

	public override void StartRecord(Vector3 startPosition)
	{
		base.StartRecord(startPosition);
		if (timingElement)
		{
			timingElement.StartTiming();
		}
	}

	public override RecordResult UpdateRecord()
	{
		RecordResult result = base.UpdateRecord();
		if (result == RecordResult.NotDone)
		{
			if (timingElement)
			{
				timingElement.UpdateTiming();
			}
			if ((bool)m_CurvedLine)
			{
				// The preview is a 20-point line whose step is m_Time/19, so it spans the whole
				// run from the player to the target.
				int num = 20;
				int num2 = 0;
				float num3 = m_Time / (float)(num - 1);
				Vector3 vector = CurveDir();
				float num4 = OnWhichSideOfOpponent();
				Vector3 vector2 = m_TargetPosition - player.transform.position;
				m_CurvedLine.SetPointCount(num);
				for (float num5 = 0f; num5 <= m_Time; num5 += num3)
				{
					float num6 = num5 / m_Time;
					Vector3 position = player.transform.position + vector2 * num6;
					// Maps progress 0..1 onto -4..4, so the bell-shaped bulge peaks mid-run. At
					// the middle the offset factor is sqrt(2π) ≈ 2.51. At the ends it is
					// sqrt(2π·e^-8) ≈ 0.046, so the curve meets the straight path.
					float num7 = num6 * 2f - 1f;
					num7 *= 4f;
					float num8 = Mathf.Sqrt(2f * Mathf.PI * Mathf.Exp(num7 * num7 / -2f));
					position += vector * num8 * num4;
					m_CurvedLine.SetPosition(num2, position);
					num2++;
				}
			}
		}
		return result;
	}

	public override void StartExecute()
	{
		base.StartExecute();
		m_DribbleState = DribbleState.StartRun;
		// This is a static event, so it is removed again in EndExecute and OnDestroy, or it would
		// keep calling this component after it ends or is destroyed.
		CommandTakeBall.m_EventAborted += TackleAborted;
	}

	public override void EndExecute()
	{
		CommandTakeBall.m_EventAborted -= TackleAborted;
		base.EndExecute();
	}

	private void OnDestroy()
	{
		CommandTakeBall.m_EventAborted -= TackleAborted;
	}

	public override bool UpdateExecute()
	{
		switch (m_DribbleState)
		{
		case DribbleState.StartRun:
			break;
		case DribbleState.Dribble:
			// When the dribble animation finishes, PerformRun goes back to the base run.
			if (player.animSystem.CurrentState().ID != (int)Character.AnimStateID.Dribble)
			{
				m_DribbleState = DribbleState.EndRun;
			}
			break;
		case DribbleState.EndRun:
			break;
		}
		return base.UpdateExecute();
	}

	protected override bool PerformRun()
	{
		if (m_DribbleState != DribbleState.Dribble)
		{
			return base.PerformRun();
		}
		player.MoveToTarget(m_TargetPosition, m_Speed, false);
		// While dribbling, this never reports the run as finished.
		return false;
	}

	protected virtual Vector3 CurveDir()
	{
		Vector3 vector = m_TargetPosition - player.transform.position;
		vector.y = 0f;
		// The horizontal perpendicular to the run direction, at half length. The side sign from
		// OnWhichSideOfOpponent picks which way it bends.
		Vector3 vector2 = Vector3.Cross(vector.normalized, Vector3.up);
		return vector2 * 0.5f;
	}

	protected virtual Character.AnimStateID AnimStateID()
	{
		return Character.AnimStateID.Dribble;
	}

	protected virtual void PlayAnim()
	{
		AnimStateSided animStateSided = player.GetState(Character.AnimStateID.Dribble) as AnimStateSided;
		if (animStateSided != null)
		{
			float num = OnWhichSideOfOpponent();
			// A negative side plays "Left"; zero or positive plays "Right".
			animStateSided.SetSide((!(num < 0f)) ? "Right" : "Left");
		}
		player.SetState(Character.AnimStateID.Dribble);
	}

	private void TackleAborted(Command command)
	{
		// Only an abort that arrives before dribbling starts triggers the dribble. Later aborts
		// are ignored.
		if (m_DribbleState == DribbleState.StartRun)
		{
			PlayAnim();
			m_DribbleState = DribbleState.Dribble;
		}
	}
}
