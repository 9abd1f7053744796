using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lays its options out in a row, m_Spacing apart, with the selected one in the middle. While its
/// page is shown it takes the drags that hit no button: the row follows the pointer, and on release
/// it slides to the next option in the direction of the drag.
/// </summary>
public class UISwipeActivator : MonoBehaviour
{
	public static event Action<GameObject> g_OnSelectionChange = a => {};
	public event Action<GameObject> onSelectionChange = a => {};
	
	public List<GameObject> options = new List<GameObject>();
	public float m_Spacing = 480;
	// In options per second.
	public float m_SlideSpeed = 4;
	
	int m_Index;
	// The option now in the middle, in fractions while the row moves.
	float m_Position;
	bool m_Dragging;
	
	public int selectionIndex
	{
		get { return m_Index; }
		set
		{
			int index = Mathf.Clamp(value, 0, options.Count - 1);
			if (options.Count > 0 && index != m_Index)
			{
				m_Index = index;
				onSelectionChange(selected);
				g_OnSelectionChange(selected);
			}
		}
	}
	
	public GameObject selected
	{
		get { return options.Count > 0 ? options[m_Index] : null; }
		set
		{
			int index = options.IndexOf(value);
			if (index >= 0)
			{
				selectionIndex = index;
			}
		}
	}
	
	/// <summary>
	/// Puts the selected option in the middle at once, without the slide.
	/// </summary>
	public void JumpToSelected()
	{
		m_Position = m_Index;
		Layout();
	}
	
	void Start()
	{
		JumpToSelected();
	}
	
	void Update()
	{
		if (!m_Dragging && m_Position != m_Index)
		{
			m_Position = Mathf.MoveTowards(m_Position, m_Index, m_SlideSpeed * Time.deltaTime);
			Layout();
		}
	}
	
	void OnShow()
	{
		UICamera.fallThrough = gameObject;
	}
	
	void OnHide()
	{
		if (UICamera.fallThrough == gameObject)
		{
			UICamera.fallThrough = null;
		}
	}
	
	void OnPress(bool pressed)
	{
		m_Dragging = pressed;
		if (!pressed)
		{
			// A drag of more than a tenth of an option moves on by one at least.
			int index = (int)Math.Round(m_Position);
			if (index == m_Index && Mathf.Abs(m_Position - m_Index) > 0.1f)
			{
				index += m_Position > m_Index ? 1 : -1;
			}
			selectionIndex = index;
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		// Dragging to the left brings the options on the right in.
		m_Position = Mathf.Clamp(m_Position - delta.x / m_Spacing, -0.5f, options.Count - 0.5f);
		Layout();
	}
	
	void Layout()
	{
		for (int i = 0; i < options.Count; i++)
		{
			Vector3 position = options[i].transform.localPosition;
			position.x = (i - m_Position) * m_Spacing;
			options[i].transform.localPosition = position;
		}
	}
}
