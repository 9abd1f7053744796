// Stand-in for NGUI's UIWidget: base of the drawn UI elements; holds the colour.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	Color m_Color = Color.white;

	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	// Nothing is drawn, so there is nothing to redraw.
	public void MarkAsChanged() {}

	// Puts the widget on whole pixels: its position is rounded, and its size rounded to at least one pixel.
	public void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(System.MathF.Round(p.x), System.MathF.Round(p.y), p.z);
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(Mathf.Max(1f, System.MathF.Round(s.x)), Mathf.Max(1f, System.MathF.Round(s.y)), s.z);
	}
}
