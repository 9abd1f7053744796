/*
 * Places Journeymen in gaps: in the PlayersAndGoal mode set in Start, the shared list holds the
 * midpoint of every pair taken from the player positions and the goal. The list and frame stamp
 * are static, so every Journeyman draws from one list built once per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Journeyman : Opponent
{		
	static int m_LastFrame = 0;
	/// <summary>
	/// Counts Awake calls across all Journeyman instances.
	/// </summary>
	static int m_NumJourneymen = 0;
	
	static List<Vector3> m_Positions = null;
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
	
	protected override void Awake() 
	{
		base.Awake();
		m_NumJourneymen++;
	}
	
	void Start()
	{
		m_Gap = GapType.PlayersAndGoal;
	}

	enum GapType
	{
		BallCarrier,
		AllPlayers,
		PlayersAndGoal
	}
	
	GapType m_Gap;
				
	protected override void CalculatePositions()
	{	
		switch(m_Gap)
		{
		// Midpoints between the ball and each player not holding it.
		case GapType.BallCarrier:
			
			m_Positions.Clear();
			
			foreach (Character c in Character.m_Players)
			{
				if (!c.hasBall)
					m_Positions.Add(0.5f * (c.position + Ball.instance.transform.position));
			}
			
			break;
		
		case GapType.AllPlayers:
		
			List<Vector3> playerPositions = GetPositions(Character.m_Players);
			m_Positions = FindMidpoints(playerPositions);
			
			break;
			
		case GapType.PlayersAndGoal:
			
			List<Vector3> goalAndPlayerPositions = GetPositions(Character.m_Players);
			goalAndPlayerPositions.Add(m_Goal.transform.position);
			
			m_Positions = FindMidpoints(goalAndPlayerPositions);
			
			break;
		}
	}
	
	/// <summary>
	/// Returns one midpoint per unordered pair, n(n-1)/2 in all. Two players plus the goal give
	/// three midpoints, and fewer than two inputs give an empty list.
	/// </summary>
	static List<Vector3> FindMidpoints(List<Vector3> vectors)
	{
		List<Vector3> midpoints = new List<Vector3>();
		for (int i = 0; i < vectors.Count - 1; i++)
		{
			for (int j = i + 1; j < vectors.Count; j++)
			{
				midpoints.Add(0.5f * (vectors[i] + vectors[j]));
			}
		}
		
		return midpoints;
	}
	
	List<Vector3> GetPositions(List<Character> chars)
	{
		List<Vector3> positions = new List<Vector3>();
		foreach (Character c in chars)
		{
			positions.Add(c.position);
		}
		
		return positions;
	}
}
