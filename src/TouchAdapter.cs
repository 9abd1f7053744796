using UnityEngine;

/// <summary>
/// One gesture read alike from a held mouse button (by its Input button name) or from at least a
/// number of fingers on the screen. Input is read once per frame, on the first Check.
/// </summary>
public class TouchAdapter
{
	private string m_Button;
	private int m_TouchCount;
	private int m_Frame = -1;
	private bool m_Active;
	private TouchPhase m_Phase = TouchPhase.Ended;
	private Vector2 m_DeltaPosition;
	private Vector2 m_LastMousePosition;

	public TouchAdapter(string button, int touchCount)
	{
		m_Button = button;
		m_TouchCount = touchCount;
	}

	/// <summary>
	/// Movement since the previous frame's read: the fingers' mean, or the mouse's.
	/// </summary>
	public Vector2 deltaPosition { get { return m_DeltaPosition; } }

	public TouchPhase phase { get { return m_Phase; } }

	public bool Check()
	{
		if (m_Frame != Time.frameCount)
		{
			m_Frame = Time.frameCount;
			Read();
		}
		return m_Active;
	}

	void Read()
	{
		Vector2 mouse = Input.mousePosition;
		m_DeltaPosition = mouse - m_LastMousePosition;
		m_LastMousePosition = mouse;

		Touch[] touches = Input.touches;
		if (touches.Length >= m_TouchCount)
		{
			// A finger landing or lifting marks the whole gesture, before any finger moving.
			m_Active = true;
			m_Phase = TouchPhase.Stationary;
			m_DeltaPosition = Vector2.zero;
			foreach (Touch touch in touches)
			{
				m_DeltaPosition = m_DeltaPosition + touch.deltaPosition * (1.0f / touches.Length);
				if (touch.phase == TouchPhase.Began || m_Phase == TouchPhase.Began)
				{
					m_Phase = TouchPhase.Began;
				}
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled || m_Phase == TouchPhase.Ended)
				{
					m_Phase = TouchPhase.Ended;
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					m_Phase = TouchPhase.Moved;
				}
			}
		}
		else if (Input.GetButtonDown(m_Button))
		{
			m_Active = true;
			m_Phase = TouchPhase.Began;
			m_DeltaPosition = Vector2.zero;
		}
		else if (Input.GetButton(m_Button))
		{
			m_Active = true;
			m_Phase = (m_DeltaPosition.magnitude > 0.0f) ? TouchPhase.Moved : TouchPhase.Stationary;
		}
		else
		{
			m_Active = false;
			m_Phase = TouchPhase.Ended;
		}
	}
}
