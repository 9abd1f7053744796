/*
 * Targets points offset from each player by m_FollowDistance along that player's ToGoal vector.
 * The list and frame stamp are static, so all Hardmen share one list per frame, built with the
 * distance of whichever Hardman updates first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hardman : Opponent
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
	
	public float m_FollowDistance;
	
	protected override void CalculatePositions()
	{
		m_Positions.Clear();
		
		foreach (Character c in Character.m_Players)
		{
			m_Positions.Add(c.position + (m_FollowDistance * c.ToGoal()));
		}
	}
}
