using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds buttons by cloning a hidden template; every clone and icon is tracked so Reset can
/// destroy them.
/// </summary>
public class ButtonatorFootball : Buttonator
{
	// UI elements
	public GameObject m_TemplateButton; // Hidden game object used for cloning new buttons - easier to than to configure in code.
	public GameObject m_RewardIcon;	
	private List<GameObject> m_AddedItems;

	public ButtonatorFootball() : base() {

	}
	public override void Awake ()
	{
		base.Awake ();
		m_AddedItems = new List<GameObject>();
	}

	public override void Start ()
	{
		base.Start ();
		// Template and icon are only sources for clones, so they stay hidden.
		if ( m_TemplateButton ) {
			m_TemplateButton.SetActiveRecursively(false);
		}
		m_RewardIcon.SetActiveRecursively(false);
	}

	public override void AddNextButton(string label, ButtonAction.Action action, bool active = true) {
		Vector3 pos = GetPosition(m_TemplateButton, m_Panel, m_Count, m_Rows, m_Columns);

		AddButton(label, action, pos, active);
		m_Count++;
	}

	public override void AddUnlockButton(string label, ButtonAction.Action action) {
		Vector3 pos;
		// With more than two columns the unlock button takes the last slot of the first row;
		// otherwise it sits 1.5 back-button widths right of origin. Either way it gets the back
		// button's height.
		if ( m_Columns > 2 ) {
			pos = GetPosition(m_TemplateButton, m_Panel, m_Columns - 1, m_Rows, m_Columns);
		} else {
			// Back is activated only while its collider bounds are read, then its earlier state is
			// restored.
			bool wasActive = m_Back.active;
			m_Back.SetActiveRecursively(true);
			pos = new Vector3(1.5f * m_Back.collider.bounds.size.x, 0, 0);
			m_Back.SetActiveRecursively(wasActive);
		}
		pos.y = m_Back.transform.position.y;
		AddButton(label, action, pos);

	}

	public override void AddNextRewardIcon() {
		// Uses m_Count - 1, so it must follow the AddNextButton it decorates.
		Vector3 pos = GetPosition(m_TemplateButton, m_Panel, m_Count - 1, m_Rows, m_Columns);
		GameObject go = CloneGameObject(m_RewardIcon, pos);

		go.SetActiveRecursively(true);
		// Template is shown only while its collider size is read.
		m_TemplateButton.SetActiveRecursively(true);

		// Want to Display the award above the buttons.
		go.transform.position -= 0.1f*(new Vector3(0,0,1));
		// 0.8 of half the scaled width keeps the icon just inside the right edge.
		go.transform.position += ((m_TemplateButton.collider.bounds.size.x * (m_ButtonWidth/0.9f) ) / 2) * new Vector3(0.8f,0,0); 	// shift to right edge of button
		go.transform.position -= (m_TemplateButton.collider.bounds.size.y / 2) * new Vector3(0,0.8f,0);			// shift up to corner

		m_TemplateButton.SetActiveRecursively(false);

		m_AddedItems.Add(go);
	}	

	/// <summary>
	/// Destroys every clone from the previous menu before the new grid is built.
	/// </summary>
	public override void Reset(int rows, int columns, float buttonWidth = 0.9f)
	{
		base.Reset(rows, columns, buttonWidth);

		foreach ( GameObject go in m_AddedItems ) {
			Destroy( go );
		}
		m_AddedItems.Clear();
	}

	private GameObject CloneGameObject(GameObject template, Vector3 position) {
		GameObject clone = (GameObject)Instantiate(template, position, Quaternion.identity);
		clone.transform.parent = m_Panel.transform;
		// Restores the template's local scale after reparenting under the panel.
		clone.transform.localScale = template.transform.localScale;

		return clone;
	}

	private GameObject AddButton(string label, ButtonAction.Action action, Vector3 position, bool active = true) {
		GameObject go = CloneGameObject(m_TemplateButton, position);
		go.SetActiveRecursively(true);
		go.name = m_TemplateButton.name + label;

		// Scaling runs before SetUIElements so label and background are already sized.
		SetButtonScale(ref go);
		SetUIElements(ref go, label, action, active);

		m_AddedItems.Add(go);	
		return go;
	}

	/// <summary>
	/// Slots fill rows left to right: with 3 columns, slot 4 is column 1, row 1. Example: scaled
	/// width 2, padding 0.4, 3 columns gives w 4.8 and centres at -2.4, 0, 2.4 around the panel.
	/// </summary>
	private Vector3 GetPosition(GameObject go, GameObject panel, int slot, int rows, int cols) {
		// Template is active only while measured and hidden again before returning.
		m_TemplateButton.SetActiveRecursively(true);
		

		Vector3 point;	
		point = new Vector3();

		// row, col
		int i = slot % cols;
		int j = slot / cols;

		// size of the button
		float x;
		float y;
		if (go.collider != null) {
			x = go.collider.bounds.size.x;
			y = go.collider.bounds.size.y;
		} else {
			x = go.transform.localScale.x;
			y = go.transform.localScale.y;
		}

		x = x * m_ButtonWidth; 		// reduce size of buttons
		

		float paddingX 	= x * 0.2f;			// padding between buttons on a row.
		float w 		= x * (cols - 1) + paddingX * (cols - 1);		// Distance between the first and last button centres
		point.x			= panel.transform.position.x + (i * (x + paddingX)) - (w/2);	

		float paddingY 	= y * 0.6f;				// padding between rows.
		// Example: y 1, rows 3 gives h 3.2, so row 0 sits 1.6 above the panel and row 1 on the panel.
		float h 		= y * (rows - 1) + paddingY * (rows - 1);
		point.y			= panel.transform.position.y - (j * (y + paddingY)) + (h/2);

		point.z 		= m_TemplateButton.transform.position.z;
		
		m_TemplateButton.SetActiveRecursively(false);

		return point;
	}
}
