using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The square grid the grid opponents move on. Cells are m_GridSize wide, centred on this object's
/// x and z plus whole multiples of m_GridSize; heights are left as they are.
/// </summary>
public class Grid : MonoBehaviour
{
	public float m_GridSize = 2.0f;

	private static Grid m_Instance;

	public static Grid instance { get { return m_Instance; } }

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	public Vector3 SnapToGrid(Vector3 position)
	{
		Vector3 origin = transform.position;
		position.x = origin.x + Cell(position.x - origin.x) * m_GridSize;
		position.z = origin.z + Cell(position.z - origin.z) * m_GridSize;
		return position;
	}

	/// <summary>
	/// Compares cell indices rather than snapped positions, so float drift cannot split a cell.
	/// </summary>
	public bool IsInSameCell(Vector3 a, Vector3 b)
	{
		Vector3 origin = transform.position;
		return Cell(a.x - origin.x) == Cell(b.x - origin.x) && Cell(a.z - origin.z) == Cell(b.z - origin.z);
	}

	/// <summary>
	/// The cells the segment crosses, snapped, in order from start. It is sampled every quarter of
	/// a cell, so a cell only clipped at a corner can be left out.
	/// </summary>
	public IList<Vector3> GetTilesAlongLine(Vector3 start, Vector3 end)
	{
		List<Vector3> tiles = new List<Vector3>();
		int steps = Mathf.CeilToInt(FZMath.HorizontalDistance(start, end) / (0.25f * m_GridSize));
		for (int i = 0; i <= steps; ++i)
		{
			Vector3 tile = SnapToGrid(steps > 0 ? Vector3.Lerp(start, end, (float)i / steps) : start);
			if (tiles.Count == 0 || !IsInSameCell(tiles[tiles.Count - 1], tile))
			{
				tiles.Add(tile);
			}
		}
		return tiles;
	}

	/// <summary>
	/// The poses that share a cell with one of the tiles, ordered as the tiles are, so the first
	/// is the one met first along a path.
	/// </summary>
	public IList<Vector3> GetIntersection(IList<Vector3> tiles, IList<Vector3> poses)
	{
		List<Vector3> result = new List<Vector3>();
		foreach (Vector3 tile in tiles)
		{
			foreach (Vector3 pose in poses)
			{
				if (IsInSameCell(tile, pose) && !result.Contains(pose))
				{
					result.Add(pose);
				}
			}
		}
		return result;
	}

	public IList<Vector3> GetIntersection(Vector3 start, Vector3 end, IList<Vector3> poses)
	{
		return GetIntersection(GetTilesAlongLine(start, end), poses);
	}

	/// <summary>
	/// Showing one type of move marker hides the other types; hiding touches only that type.
	/// </summary>
	public void ShowMoves(GridMove.Type type, bool show)
	{
		foreach (GridMove move in GridMove.instances)
		{
			if (move.m_Type == type)
			{
				move.Show(show);
			}
			else if (show)
			{
				move.Show(false);
			}
		}
	}

	public void ShowAllMoves(bool show)
	{
		foreach (GridMove move in GridMove.instances)
		{
			move.Show(show);
		}
	}

	/// <summary>
	/// Cell 0 spans -m_GridSize/2 to m_GridSize/2 around the origin.
	/// </summary>
	int Cell(float offset)
	{
		return Mathf.CeilToInt(offset / m_GridSize - 0.5f);
	}
}
