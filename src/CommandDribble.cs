/*
 * Extends the run for a ball carrier facing a tackle. While recording it draws a bulging preview
 * curve. While executing it runs normally until CommandTakeBall.m_EventAborted fires, then plays a
 * sided dribble animation and heads straight for the target until that animation ends.
 * m_DribbleState moves from StartRun to Dribble to EndRun. The static event subscription is held
 * only from StartExecute until EndExecute or destruction.
 */
using UnityEngine;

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
			if (m_CurvedLine)
			{
				// Twenty points spaced m_Time/19 apart; the bulge is sqrt(2π·e^(−x²/2)) with x
				// running from −4 to 4, so it peaks near 2.51 at mid-run and falls to about 0.05
				// at the ends, which with CurveDir's half-length vector gives up to about 1.25
				// units of sideways offset, flipped by side.
				int numPositions = 20;
				int i = 0;
				float tIncrement = m_Time / (numPositions - 1);
				Vector3 curveDir = CurveDir();
				float side = OnWhichSideOfOpponent();
				Vector3 toTarget = m_TargetPosition - player.transform.position;
				m_CurvedLine.SetPointCount(numPositions);
				for (float t = 0f; t <= m_Time; t += tIncrement)
				{
					float progress = t / m_Time;
					Vector3 position = player.transform.position + toTarget * progress;
					float x = progress * 2f - 1f;
					x *= 4f;
					float bulge = Mathf.Sqrt(2f * Mathf.PI * Mathf.Exp(x * x / -2f));
					position += curveDir * bulge * side;
					m_CurvedLine.SetPosition(i, position);
					i++;
				}
			}
		}
		return result;
	}

	public override void StartExecute()
	{
		base.StartExecute();
		m_DribbleState = DribbleState.StartRun;
		CommandTakeBall.m_EventAborted += TackleAborted;
	}

	public override void EndExecute()
	{
		CommandTakeBall.m_EventAborted -= TackleAborted;
		base.EndExecute();
	}

	private void OnDestroy()
	{
		// The event is static, so a command destroyed before reaching EndExecute must still
		// unsubscribe here.
		CommandTakeBall.m_EventAborted -= TackleAborted;
	}

	public override bool UpdateExecute()
	{
		switch (m_DribbleState)
		{
		case DribbleState.StartRun:
			break;
		case DribbleState.Dribble:
			// Once the animation system leaves the dribble state, the command falls back to the
			// ordinary run logic.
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
		// During the dribble the player moves straight at the speed last set, without the base
		// run's facing or ball-offset handling, and this never reports done.
		player.MoveToTarget(m_TargetPosition, m_Speed, false);
		return false;
	}

	protected virtual Vector3 CurveDir()
	{
		Vector3 toTarget = m_TargetPosition - player.transform.position;
		toTarget.y = 0f;
		Vector3 perpendicular = Vector3.Cross(toTarget.normalized, Vector3.up);
		return perpendicular * 0.5f;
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
			float side = OnWhichSideOfOpponent();
			animStateSided.SetSide((side < 0f) ? "Left" : "Right");
		}
		player.SetState(Character.AnimStateID.Dribble);
	}

	private void TackleAborted(Command command)
	{
		// Only an abort that arrives while still in StartRun starts the dribble; later events are
		// ignored.
		if (m_DribbleState == DribbleState.StartRun)
		{
			PlayAnim();
			m_DribbleState = DribbleState.Dribble;
		}
	}
}
