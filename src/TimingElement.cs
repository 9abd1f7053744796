using UnityEngine;

/// <summary>
/// Timing meter of an upgraded move. While the move is recorded the needle sweeps 0 to 1 and back
/// once every m_Period seconds; the move is well timed when the last update left it at
/// m_SuccessLevel or above. succeeds tells GridAI whether an opponent's take on the move succeeds,
/// which it does against a badly timed move.
/// </summary>
public class TimingElement : MonoBehaviour
{
	public float m_Period = 1.0f;
	public float m_SuccessLevel = 0.7f;
	public Animation m_Meter;

	private float m_Timer;
	private float m_Value;

	public bool succeeds { get { return m_Value < m_SuccessLevel; } }

	public void StartTiming()
	{
		m_Timer = 0.0f;
		m_Value = 0.0f;
		ShowValue();
	}

	public void UpdateTiming()
	{
		m_Timer += Time.deltaTime;
		// Triangle wave: 0.25 of a period gives 0.5, half a period 1, three quarters 0.5 again.
		float v = (m_Timer % m_Period) / (0.5f * m_Period);
		m_Value = (v > 1.0f) ? 2.0f - v : v;
		ShowValue();
	}

	void ShowValue()
	{
		if (m_Meter)
		{
			foreach (AnimationState state in m_Meter)
			{
				state.time = m_Value * state.length;
			}
		}
	}
}
