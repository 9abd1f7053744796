using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tags a stage for grid player movement.
/// </summary>
[ExecuteInEditMode]
public class GridMove : MonoBehaviour
{
	public enum Type
	{
		Run,
		Intercept,
		Save,
		Tackle
	}

    /// <summary>
    /// Every started instance adds itself and removes itself when destroyed; with ExecuteInEditMode
    /// this also happens in the editor.
    /// </summary>
    public static List<GridMove> instances = new List<GridMove>();

    private Color m_OrigColour;
    private Color m_HighlightColour;

    public Type m_Type;
    // The 'forward' value of the move, in terms of grid spaces.
    public int m_StepsForward;
    // The 'right' value of the move, in terms of grid spaces.
    public int m_StepsRight;
	
	// Use this for initialization
	void Start ()
	{
        instances.Add(this);
        if (renderer != null)
        {
            m_OrigColour = renderer.sharedMaterial.color;
        }
        m_HighlightColour = new Color(1f, 0, 0, 0.6f);
	}

    void OnDestroy()
    {
        instances.Remove(this);
    }

    /// <summary>
    /// Forward steps map to -x and right steps to +z: grid size 2 with 1 forward and 2 right gives
    /// (-2, 0, 4).
    /// </summary>
    public Vector3 ToVector(float gridSize)
    {
        return new Vector3(-gridSize * m_StepsForward, 0, gridSize * m_StepsRight);
    }

    /**
     * Gets the grid position given a character's real 3D position.
     */
    public Vector3 GetGridPosition(Vector3 characterPos)
    {
        // This is already snapped to grid position.
        return transform.position;
    }

    /**
     * Calculates the position of the step on a grid.
     */
    public void UpdatePosition(Grid grid)
    {
        // Resets the parent's rotation so the local offset follows world axes; this affects every
        // child of that parent.
        transform.parent.rotation = Quaternion.identity;
        transform.localPosition = ToVector(grid.m_GridSize);
        transform.position = grid.SnapToGrid(transform.position);
        transform.localScale = new Vector3(grid.m_GridSize, 0.1f, grid.m_GridSize);
    }

    public void Highlight(bool state = true)
    {
        if (renderer != null)
        {
            // renderer.material gives this renderer its own copy, so highlighting doesn't recolour
            // other steps sharing the material.
            renderer.material.color = state ? m_HighlightColour : m_OrigColour;
        }
    }

    public void Show(bool state = true)
    {
        if (renderer != null)
        {
            renderer.enabled = state;
            // Showing or hiding always clears the highlight.
            Highlight(false);
        }
    }
}
