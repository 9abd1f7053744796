/*
 * Gives a grid-based player a set of child GridMove markers and a box that covers each marker's
 * cell. Start snaps the object to the grid, gathers the markers, shows only Run markers and builds
 * the box. Display changes, and motion strips during recording, move the markers back onto the
 * grid and rebuild the box so CheckBounds tests current positions. The marker queries read the
 * list that Start fills, so Start must run before them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GridOpponent : Player
{
	IList<GridMove> 	m_Moves;
	/// <summary>
	/// Grows from the player's own position to cover each marker's cell, and is rebuilt by
	/// CalculateMoveBounds.
	/// </summary>
	UnityEngine.Bounds 	m_Bounds;
	
	public float  			m_PlayersWithBallAffinity 		= 2f;
	public float  			m_PlayersWithoutBallAffinity	= 1f;
	public float  			m_InterceptionAffinity;

	public bool				m_CanSave;
	public bool				m_PlayFailAnim = true;

	public float			m_TackleDistance = 2f;
	public float			m_InterceptDistance = 3f;
	public float			tackleDistance { get { return m_TackleDistance;} }
	public float			interceptDistance { get { return m_InterceptDistance; } }

	public IList<GridMove>				moves { get { return m_Moves; } }

	protected override void Awake() 
	{
		base.Awake();
	}
	
	/// <summary>
	/// Order matters here: markers must be gathered before SetMoveDisplay iterates them, and the
	/// snap comes first so the bounds start from the snapped position.
	/// </summary>
	protected override void Start()
	{
		// find all nodes
		m_Moves = GetComponentsInChildren<GridMove>();

		// snap our initial position to the grid
		transform.position = Grid.instance.SnapToGrid(transform.position);
		
		// record the starting position
		m_StartingPosition = transform.position;
		
		// update the display
		SetMoveDisplay(true, GridMove.Type.Run);
		
		// calculate the area this player can move to
		CalculateMoveBounds();
	}
	
	public override void StartRecording()
	{
		base.StartRecording();
		
		// show only run markers
		SetMoveDisplay(true, GridMove.Type.Run);
	}
	
	public override void EndRecording()
	{
		base.EndRecording();
		
		// hide all
		SetMoveDisplay(false);
	}
	
	public override void StartPlaying()
	{
		base.StartPlaying();
	}
	
	public IList<Vector3> GetGridPositions(GridMove.Type type)
	{
		IList<Vector3> vectors = m_Moves
				.Where(move => move.m_Type == type)
				.Select(move => move.transform.position)
				.ToList();
		return vectors;
	}
	
	/// <summary>
	/// Snaps ignorePosition to a cell and drops only markers whose position equals that snapped
	/// point under Unity's Vector3 equality tolerance.
	/// </summary>
	public IList<Vector3> GetGridPositions(GridMove.Type type, Vector3 ignorePosition)
	{
		Vector3 ignoreGrid = Grid.instance.SnapToGrid(ignorePosition);
		IList<Vector3> vectors = m_Moves
				.Where(move => move.m_Type == type && ignoreGrid != move.transform.position)
				.Select(move => move.transform.position)
				.ToList();
		return vectors;
	}
	
	/// <summary>
	/// First throws InvalidOperationException when no marker of that type shares the cell, so ask
	/// only for cells known to hold one.
	/// </summary>
	public GridMove GetMoveAt(GridMove.Type type, Vector3 position)
	{
		return m_Moves
				.First(move => Grid.instance.IsInSameCell(move.transform.position, position) && move.m_Type == type);
	}
	
	public void SetMoveDisplay( bool active )
	{
		foreach( GridMove move in m_Moves )
		{
			Renderer renderer = move.gameObject.GetComponent<Renderer>();
			if( renderer != null )
				renderer.enabled = active;
			
			move.UpdatePosition( Grid.instance );
		}	
		
		CalculateMoveBounds();		
	}

	/// <summary>
	/// Only while recording are markers re-seated and the box rebuilt, so it follows the player
	/// after its motion is cut.
	/// </summary>
	protected override void OnMotionStripped()
	{
		if (Recorder.instance.isRecording)
		{
			foreach( GridMove move in m_Moves )
				move.UpdatePosition( Grid.instance );
			
			CalculateMoveBounds();
		}
	}
	
	protected override void UpdateLogic()
	{
		base.UpdateLogic();
	}
	
	/// <summary>
	/// Markers of other types are hidden but still re-seated and counted in the bounds.
	/// </summary>
	void SetMoveDisplay(bool active, GridMove.Type type)
	{
		foreach( GridMove move in m_Moves )
		{
			Renderer renderer = move.gameObject.GetComponent<Renderer>();
			if( renderer != null )
				renderer.enabled = active && move.m_Type == type;
			
			move.UpdatePosition( Grid.instance );
		}	
		
		CalculateMoveBounds();
	}
	
	/// <summary>
	/// Each marker adds a box one cell wide and deep and twice m_BallReachVertical tall. With grid
	/// size 2 and reach 1.5, a marker at (4,0,6) adds (3,-1.5,5) and (5,1.5,7).
	/// </summary>
	void CalculateMoveBounds()
	{
		float halfGrid = 0.5f * Grid.instance.m_GridSize;
		Vector3 halfExtents = new Vector3(halfGrid, m_BallReachVertical, halfGrid);
		
		// encapsulate the parent and surrounding nodes
		m_Bounds = new Bounds(transform.position, Vector3.zero);
		
		foreach(GridMove move in moves)
		{
			Vector3 pos  = move.transform.position;
			Vector3 min = pos - halfExtents;
			Vector3 max = pos + halfExtents;
			
			m_Bounds.Encapsulate(min);
			m_Bounds.Encapsulate(max);
		}
	}
	
	/// <summary>
	/// The ray runs from lineStart toward lineEnd with no length limit, so a box beyond lineEnd on
	/// that line still counts as hit.
	/// </summary>
	public bool CheckBounds(Vector3 lineStart, Vector3 lineEnd)
	{
		Ray ray = new Ray(lineStart, lineEnd - lineStart);
		
		return m_Bounds.IntersectRay(ray);
	}
}
