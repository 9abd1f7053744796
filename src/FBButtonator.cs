/*
 * Lays out clones of a template button in a grid centred on a panel and gives each clone a label
 * and a click callback. Reset sets the grid size and button width and destroys every clone made so
 * far, so a page calls Reset first and then adds buttons in slot order. m_Count holds the next
 * free slot. GetPosition turns a slot into a world position. AddNextRewardIcon pins an icon to the
 * corner of the button added last. The template and reward icon stay inactive except while the
 * template's collider bounds are read.
 */
using UnityEngine;
using System.Collections.Generic;

public class FBButtonator : MonoBehaviour
{
	/// <summary>
	/// Every button and reward icon cloned here, kept so Reset can destroy them.
	/// </summary>
	private List<GameObject> m_AddedItems;
	private int m_Rows, m_Columns;
	private float m_ButtonWidth;
	/// <summary>
	/// Index of the next grid slot. Only AddNextButton advances it, so AddButtonRight takes no
	/// slot.
	/// </summary>
	private int m_Count;

	public GameObject m_Back;
	public GameObject m_TemplateButton;
	public Color m_DisabledColor;
	public GameObject m_Panel;
	public GameObject m_RewardIcon;
	
	// Use this for initialization
	void Start ()
	{
		m_AddedItems = new List<GameObject>();

		// initialise to 1 row and 1 column, with default 0.9f button width
		Reset(1, 1);

		// The template is only a source for clones and must not show itself.
		m_TemplateButton.SetActiveRecursively(false);

		m_RewardIcon.SetActiveRecursively(false);
	}

	public void AddNextButton(string label, FBButtonAction.Action action, bool active = true)
	{
		// Slot m_Count lands in row m_Count / columns and column m_Count % columns.
		Vector3 position = GetPosition(m_TemplateButton, m_Panel, m_Count, m_Rows, m_Columns);

		AddButton (label, action, position, active);

		m_Count++;
	}

	public void AddButtonRight(string label, FBButtonAction.Action action)
	{
		// Slot m_Columns-1 is the last column of row 0, so the button sits at the grid's right
		// edge before its y is replaced.
		Vector3 position = GetPosition(m_TemplateButton, m_Panel, m_Columns-1, m_Rows, m_Columns);
		
		//Align Y-value with the back button
		position.y = m_Back.transform.position.y;

		AddButton (label, action, position);
	}

	private void AddButton(string label, FBButtonAction.Action action, Vector3 position, bool active = true)
	{
		GameObject go = CloneGameObject(m_TemplateButton, position);
		go.SetActiveRecursively(true);
		go.name = m_TemplateButton.name + label;
		
		// Stretches the clone to m_ButtonWidth and counter-scales its label.
		SetButtonScale(ref go);
		
		// The template must carry an FBButtonAction and a UILabel child, or these lookups fail.
		FBButtonAction buttonAction = go.GetComponent<FBButtonAction>();
		buttonAction.action = action;
		
		UILabel buttonLabel = go.GetComponentInChildren<UILabel>();
		buttonLabel.text = label;
		
		// Disabled buttons lose their collider so clicks don't reach them, and their sprite and
		// label take m_DisabledColor.
		if( !active )
		{
			go.collider.enabled = false;
			UISprite backgroundSprite = go.GetComponentInChildren<UISlicedSprite>();
			backgroundSprite.color = m_DisabledColor;

			buttonLabel.color = m_DisabledColor;
		}
		
		m_AddedItems.Add (go);
	}

	public void AddNextRewardIcon()
	{
		// m_Count-1 is the slot of the button added last, so this must follow an AddNextButton
		// call.
		Vector3 position = GetPosition(m_TemplateButton, m_Panel, m_Count-1, m_Rows, m_Columns);
		GameObject go = CloneGameObject(m_RewardIcon, position);
		go.SetActiveRecursively(true);

		// The template is switched on only while its collider bounds are read below.
		m_TemplateButton.SetActiveRecursively(true);
		
		go.transform.position -= 0.1f * new Vector3(0,0,1);
		// With a collider width of 1 and m_ButtonWidth 0.5, the shift is 1*(0.5/0.9)/2*0.8 ≈ 0.22
		// to the right. The line below moves the icon down by 0.8 of half the height.
		go.transform.position += (m_TemplateButton.collider.bounds.size.x*(m_ButtonWidth/0.9f)/2) * new Vector3(0.8f,0,0);
		go.transform.position -= (m_TemplateButton.collider.bounds.size.y/2) * new Vector3(0,0.8f,0);
		
		m_TemplateButton.SetActiveRecursively(false);
		
		m_AddedItems.Add(go);
	}
	
	private GameObject CloneGameObject(GameObject template, Vector3 position)
	{
		GameObject clone = (GameObject)Object.Instantiate(template, position, Quaternion.identity);
		
		clone.transform.parent = m_Panel.transform;
		
		//Clone keeping the template's scale
		clone.transform.localScale = template.transform.localScale;

		return clone;
	}

	public void SetBackAction(FBButtonAction.Action action)
	{
		FBButtonAction backAction = m_Back.GetComponent<FBButtonAction>();
		backAction.action = action;
	}
	
	public void SetBackVisible( bool isVisible )
	{
		m_Back.SetActiveRecursively(isVisible);
	}

	/// <summary>
	/// Restarts slot numbering at 0 and discards all previous clones; call this before adding the
	/// buttons for a new page.
	/// </summary>
	public void Reset(int rows, int columns, float buttonWidth = 0.9f)
	{
		m_Count = 0;
		m_Rows = rows;
		m_Columns = columns;
		m_ButtonWidth = buttonWidth;
		
		foreach (GameObject go in m_AddedItems)
		{
			Destroy (go);
		}
		m_AddedItems.Clear();
	}
	   
	private Vector3 GetPosition(GameObject go, GameObject panel, int slot, int rows, int cols)
	{
		m_TemplateButton.SetActiveRecursively(true);
		Vector3 position; 
		position = new Vector3();

		int col = (slot) % (cols);
		int row = (slot) / (cols);	      

		float width;
		float height;
		
		// Falls back to localScale when the object has no collider.
		if (go.collider != null) 
		{
			width = go.collider.bounds.size.x;
			height =  go.collider.bounds.size.y;
		} 
		else
		{
			width = go.transform.localScale.x;
			height = go.transform.localScale.y;
		}   
		
		// Only the width is scaled by m_ButtonWidth; row spacing uses the unscaled height.
		width = width * m_ButtonWidth;

		float buttonShrinkSpace = width * 0.2f;
		float panelWidth = width * (cols-1) + buttonShrinkSpace*(cols-1);
		// Columns sit 1.2 widths apart and are centred on the panel. For 5 columns and width 1,
		// panelWidth is 4.8, so the x offsets are -2.4, -1.2, 0, 1.2 and 2.4.
		position.x = panel.transform.position.x + (col*(width + buttonShrinkSpace)) - panelWidth/2;
		
		// Rows step down by 1.6 times the height. With height 1 and 3 rows the y offsets are 1.6,
		// 0 and -1.6.
		float buttonShrinkSpaceVert = height * 0.6f;
		float panelHeight = height * (rows-1) + buttonShrinkSpaceVert*(rows-1);
		position.y = panel.transform.position.y - (row*(height + buttonShrinkSpaceVert)) + panelHeight/2;
		
		m_TemplateButton.SetActiveRecursively(false);      
		
		return position;
	}

	/// <summary>
	/// Expects the button to have children named "Label" and "Background".
	/// </summary>
	private void SetButtonScale(ref GameObject go)
	{
		Transform label = null;
		Transform background = null;

		foreach (Transform child in go.transform)
		{
			if(child.gameObject.name == "Label")
			{
				label = child;
			}

			if(child.gameObject.name == "Background")
			{
				background = child;
			}
		}


		// Sets x to m_ButtonWidth outright instead of multiplying the old value.
		go.transform.localScale = RescaleX(go.transform.localScale, m_ButtonWidth);

		// The label's x becomes 0.9/m_ButtonWidth times its old value. At width 0.5 the factor is
		// 1.8, so parent times label is 0.5*1.8 = 0.9, the same as at the default width.
		label.localScale = RescaleX(label.localScale, 1/(m_ButtonWidth/0.9f) * label.localScale.x);
				
		UISlicedSprite sprite = background.gameObject.GetComponent<UISlicedSprite>();
		sprite.MakePixelPerfect ();
	}

	/// <summary>
	/// Returns the scale with only x replaced.
	/// </summary>
	private Vector3 RescaleX(Vector3 scale, float xScale)
	{
		Vector3 newScale = scale;
		newScale.x = xScale;
		return newScale;
	}
}
