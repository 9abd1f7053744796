/*
 * Keeps the main camera sliding sideways along x to follow the ball, a chosen player, or a
 * position dragged by hand, and clamps that x so the view stays inside the pitch's width. Start
 * measures the pitch and the camera's distance to it to work out the clamps, and it records the
 * starting pose and field of view. OnGUI and Animate share m_EndX: OnGUI changes it on a drag and
 * switches to UI mode, and UpdateLookTarget picks the mode from the new target. On each call,
 * Animate sets m_EndX from the mode and passes the end pose to the base animation.
 */
using UnityEngine;

public class CameraScroll : CameraAnimate
{
	float m_EndX;

	enum ScrollMode
	{
		Default,
		Player,
		CommandTarget,
		UI
	}
	ScrollMode m_Mode;

	float m_LeftClamp;
	float m_RightClamp;

	Vector3 m_StartPosition;
	Quaternion m_StartOrientation;
	float m_StartFOV;

	TouchAdapter touch;

	public float backOffset = -5f;
	public float clampOffset = 0;
	public float scrollZone = 0.1f;

	public float scrollSpeed = 1f;
	public float manualScrollSpeed = 4f/100f;

	public override void Awake()
	{
		m_Behaviour = Behaviour.DefaultOn;
		m_Mode = ScrollMode.Default;

		base.Awake();
		
		touch = new TouchAdapter("Fire2", 2);
	}

	void OnGUI()
	{
		if (touch.Check())
		{
			if (touch.phase == TouchPhase.Moved)
			{
				// Drag deltas are divided by screen size, so a drag a full screen high or wide
				// shifts m_EndX by manualScrollSpeed (0.04 by default). Positive deltas lower
				// m_EndX.
				m_EndX -= (touch.deltaPosition.y / Camera.main.pixelHeight + touch.deltaPosition.x / Camera.main.pixelWidth) * manualScrollSpeed;

				m_Mode = ScrollMode.UI;
			}
		}
		else
		{
			// With no touch, only UI mode falls back to Default, so Player and CommandTarget modes
			// set by UpdateLookTarget survive.
			if (m_Mode == ScrollMode.UI)
			{
				m_Mode = ScrollMode.Default;
			}
		}
	}

	void Start()
	{
		var pitch = GameObject.FindWithTag("Pitch");
		var pitchSize = pitch.renderer.bounds.size;

		var pitchPos = pitch.transform.position;
		var leftMost = pitchPos.x - (pitchSize.x / 2f);
		var rightMost = pitchPos.x + (pitchSize.x / 2f);

		var pitchCenter = pitchPos;
		pitchCenter.x = 0;
		var cameraCenter = Camera.main.transform.position;
		cameraCenter.x = 0;
		var lookDist = Vector3.Distance(pitchCenter, cameraCenter);

		var halfFOV = Camera.main.fieldOfView / 2f;
		// Half the visible width at lookDist, with degrees turned to radians: lookDist 10 and a
		// field of view of 60 give 10 * tan(30°) ≈ 5.77.
		var pruneOffset = lookDist * Mathf.Tan(halfFOV / 180f * Mathf.PI);

		// backOffset is subtracted because m_EndX is always a target x minus backOffset. With a
		// pitch spanning -20..20, prune 5.77, clampOffset 0 and backOffset -5, the clamps are
		// -9.23 and 19.23.
		m_LeftClamp = leftMost + pruneOffset - clampOffset - backOffset;
		m_RightClamp = rightMost - pruneOffset + clampOffset - backOffset;

		m_StartPosition = Camera.main.transform.position;
		m_StartOrientation = Camera.main.transform.rotation;
		m_StartFOV = Camera.main.fieldOfView;

		m_AnimationLength = 0.7f;
	}

	public override void UpdateLookTarget(GameObject target)
	{
		base.UpdateLookTarget(target);

		if (target == null)
		{
			// A null target freezes x at its last value until a drag or a new target arrives.
			m_Mode = ScrollMode.UI;
			return;
		}

		if (target.CompareTag("Player"))
		{
			m_Mode = ScrollMode.Player;
		}
		else
		{
			m_Mode = ScrollMode.CommandTarget;
		}

		// Restarts the transition from wherever the camera is now, so switching targets mid-move
		// does not jump.
		if (m_Begin != null)
		{
			m_Begin.position = Camera.main.transform.position;
			m_Begin.rotation = Camera.main.transform.rotation;
			m_TimeTaken = 0;
		}
	}

	public override void Animate()
	{
		// The end pose is rebuilt from the starting pose on every call and only x is replaced, so
		// height, depth and orientation always return to the start.
		m_Begin.position = Camera.main.transform.position;
		m_End.position = m_StartPosition;
		m_End.rotation = m_StartOrientation;

		switch (m_Mode)
		{
		case ScrollMode.Player:
			{
				m_EndX = m_LookTarget.transform.position.x - backOffset;
			}
			break;

		case ScrollMode.CommandTarget:
			{
				var mousePos = Input.mousePosition;
				var screenFraction = mousePos.x / Camera.main.pixelWidth;
				// Scrolls only when the mouse is within scrollZone of either edge. With a zone of
				// 0.1 and the mouse at 0.95, each call adds 0.45 * scrollSpeed; at 0.5 nothing
				// changes.
				if (screenFraction < scrollZone || screenFraction > 1 - scrollZone)
				{
					m_EndX += (screenFraction - 0.5f) * scrollSpeed;
				}
			}
			break;

		case ScrollMode.UI:
			{
				//camera doesn't move
			}
			break;

		case ScrollMode.Default:
		default:
			{
				m_EndX = Ball.instance.transform.position.x - backOffset;
			}
			break;
		}

		// The clamp applies in every mode, so dragging or edge scrolling cannot build m_EndX past
		// the pitch limits.
		m_EndX = Mathf.Clamp(m_EndX, m_LeftClamp, m_RightClamp);
		m_End.position.x = m_EndX;

		base.Animate();
	}

	public override void AnimateExtra(float param)
	{
		// Moves the field of view a param fraction of the way back toward the starting value: at
		// 40 with a start of 60 and param 0.5, it becomes 50.
		Camera.main.fieldOfView = Camera.main.fieldOfView + param * (m_StartFOV - Camera.main.fieldOfView);
	}
}
