/*
 * Opponent that holds a forward band of the pitch. CalculatePositions clears the position list,
 * which is static and so shared by every instance, and adds one target. The target is the ball
 * itself once the ball is past the band's edge, and otherwise a point on that edge.
 */
using UnityEngine;
using System.Collections.Generic;

public class Elegant : Opponent
{
	float m_MostForward;
	public float m_ElegantBandHeight = 0.2f;
	public float m_StanceToGoal = 0.5f;

	static List<Vector3> m_Positions = new List<Vector3>();
	protected override List<Vector3> positions
	{
		get
		{
			return m_Positions;
		}
		set
		{
			m_Positions = value;
		}
	}

	static int m_LastFrame;
	protected override int lastUpdate
	{
		get
		{
			return m_LastFrame;
		}
		set
		{
			m_LastFrame = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		GameObject pitch = GameObject.FindWithTag("Pitch");
		float posX = pitch.transform.position.x + pitch.renderer.bounds.size.x / 2;
		float width = pitch.renderer.bounds.size.x;

		// The right edge minus a fraction of the width. For example, a pitch centred at x 0 and 20
		// wide gives 10 - 20 * 0.2 = 6, so the ball is chased only at x above 6.
		m_MostForward = posX - width * m_ElegantBandHeight;
	}

	protected override void CalculatePositions()
	{
		m_Positions.Clear();
		Vector3 ballPos = Ball.instance.transform.position;
		if (ballPos.x > m_MostForward)
		{
			m_Positions.Add(ballPos);
		}
		else
		{
			Vector3 stance = new Vector3(m_MostForward, 0, ballPos.z - m_StanceToGoal * position.z);
			m_Positions.Add(stance);
		}
	}
}
