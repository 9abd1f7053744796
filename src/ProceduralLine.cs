using UnityEngine;

/// <summary>
/// A flat ribbon m_Width wide through a list of world points, built into this object's mesh. Set
/// the count, then each point; the mesh is rebuilt once in LateUpdate. Points past the count are
/// ignored.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class ProceduralLine : MonoBehaviour
{
	public float m_Width = 0.3f;

	private Vector3[] m_Points = new Vector3[0];
	private Mesh m_Mesh;
	private bool m_Dirty;

	void Awake()
	{
		m_Mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = m_Mesh;
	}

	public void SetPointCount(int count)
	{
		System.Array.Resize(ref m_Points, Mathf.Max(count, 0));
		m_Dirty = true;
	}

	public void SetPosition(int index, Vector3 position)
	{
		if (index >= 0 && index < m_Points.Length)
		{
			m_Points[index] = position;
			m_Dirty = true;
		}
	}

	void LateUpdate()
	{
		if (!m_Dirty)
		{
			return;
		}
		m_Dirty = false;

		// Two vertices across the line at each point, and two triangles between neighbours.
		int count = m_Points.Length;
		Vector3[] vertices = new Vector3[2 * count];
		int[] triangles = new int[6 * Mathf.Max(count - 1, 0)];
		for (int i = 0; i < count; ++i)
		{
			Vector3 along = m_Points[Mathf.Min(i + 1, count - 1)] - m_Points[Mathf.Max(i - 1, 0)];
			Vector3 side = Vector3.Cross(Vector3.up, along).normalized * (0.5f * m_Width);
			vertices[2 * i] = transform.InverseTransformPoint(m_Points[i] - side);
			vertices[2 * i + 1] = transform.InverseTransformPoint(m_Points[i] + side);
			if (i > 0)
			{
				int t = 6 * (i - 1);
				int v = 2 * (i - 1);
				triangles[t] = v;
				triangles[t + 1] = v + 2;
				triangles[t + 2] = v + 1;
				triangles[t + 3] = v + 1;
				triangles[t + 4] = v + 2;
				triangles[t + 5] = v + 3;
			}
		}
		m_Mesh.Clear();
		m_Mesh.vertices = vertices;
		m_Mesh.triangles = triangles;
	}
}
