/*
 * Holds Wingbacks in the pitch's two wing lanes, using a shared list of one left and one right
 * point rebuilt once per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wingback : Opponent
{		
	static int m_LastFrame = 0;
		
	static List<Vector3> m_Positions = new List<Vector3>();
	protected override List<Vector3> positions
	{
		get { return m_Positions;	}
		set { m_Positions = value; 	}
	}
	
	protected override int lastUpdate
	{
		get { return m_LastFrame;	}
		set { m_LastFrame = value; 	}
	}
	
	public float m_WingLaneWidth = 0.25f;
	public float m_HangBackDistance = 3f;
	
	float m_Leftmost;
	float m_Rightmost;
	
	protected override void Awake() 
	{
		base.Awake();
		
		// find our pitch
		GameObject pitch = GameObject.FindWithTag("Pitch");
		
		// lBack and rBack are the pitch's z edges from its renderer bounds, and each lane edge
		// sits m_WingLaneWidth of the depth inside them. A pitch centred at z 0 and 40 deep gives
		// -10 and 10.
		float lBack = pitch.transform.position.z - pitch.renderer.bounds.size.z / 2f;
		float rBack = pitch.transform.position.z + pitch.renderer.bounds.size.z / 2f;
		float depth = rBack - lBack;

		m_Leftmost = lBack + depth * m_WingLaneWidth;
		m_Rightmost = rBack - depth * m_WingLaneWidth;
	}
	
	protected override void CalculatePositions()
	{	
		m_Positions.Clear();
		
		Vector3 ballPos = Ball.instance.transform.position;
		// When the ball is inside a lane, that lane's point is the ball itself. Otherwise the
		// point is on the lane edge, m_HangBackDistance along +x from the ball, at ground height.
		if (ballPos.z < m_Leftmost)
		{
			m_Positions.Add(ballPos);
		}
		else
		{
			Vector3 backLeft = new Vector3(ballPos.x + m_HangBackDistance, 0, m_Leftmost);
			m_Positions.Add(backLeft);
		}
		
		if (ballPos.z > m_Rightmost)
		{
			m_Positions.Add(ballPos);
		}
		else
		{
			Vector3 backRight = new Vector3(ballPos.x + m_HangBackDistance, 0, m_Rightmost);
			m_Positions.Add(backRight);
		}
	}
}
