// Stand-in for NGUI's TweenColor: fades the colour of the widget on its object from one colour to another.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	public Color from = Color.white;
	public Color to = Color.white;
	public float duration = 1f;

	float m_Time;

	// Starts (or restarts) a fade from the widget's current colour.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = go.GetComponent<TweenColor>();
		if (tween == null)
			tween = go.AddComponent<TweenColor>();
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = (widget != null) ? widget.color : color;
		tween.to = color;
		tween.duration = duration;
		tween.m_Time = 0f;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		m_Time += Time.deltaTime;
		float t = Mathf.Clamp01(m_Time / duration);
		Sample(t);
		if (t >= 1f)
			enabled = false;
	}

	void Sample(float t)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = Color.Lerp(from, to, t);
	}
}
