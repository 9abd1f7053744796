/*
 * Base for menu button panels. Reset clears the count and sets the grid, and subclasses place the
 * buttons. SetButtonScale and SetUIElements then configure a cloned button's width, label, colours
 * and click action. The add methods here do nothing, and only the back button handling is
 * implemented.
 */
using UnityEngine;

public class Buttonator : MonoBehaviour
{
	protected float m_ButtonWidth;
	protected int m_Rows;
	protected int m_Columns;
	protected int m_Count;

	public Color m_EnabledColor;
	public Color m_DisabledColor;
	public GameObject m_Panel;
	public GameObject m_Back;
	
	public virtual void Awake() {

	}

	public virtual void Start() {
	}

	public virtual void AddNextButton(string label, ButtonAction.Action action, bool active = true) {
	}

	public virtual void AddNextRewardIcon() {
	}

	public virtual void AddUnlockButton(string label, ButtonAction.Action action) {
	}

	public virtual void SetBackAction(ButtonAction.Action action) {
		ButtonAction button = m_Back.GetComponent<ButtonAction>();
		button.action = action;
	}

	public virtual void SetBackVisible(bool isVisible) {
		// SetActiveRecursively shows or hides the back button together with all its children.
		m_Back.SetActiveRecursively(isVisible);
	}	

	/// <summary>
	/// Call this before adding buttons, because it restarts the slot count so the next button fills
	/// slot zero.
	/// </summary>
	public virtual void Reset(int rows, int columns, float buttonWidth = 0.9f) {
		m_Count = 0;
		m_Rows = rows;
		m_Columns = columns;
		m_ButtonWidth = buttonWidth;
	}

	protected virtual void SetUIElements(ref GameObject button, string label, ButtonAction.Action action, bool active = true)
    {
		UILabel text = button.GetComponentInChildren<UILabel>();
		UISprite sprite = button.GetComponentInChildren<UISlicedSprite>();

		// Disabled buttons take m_DisabledColor on both the text and the sprite.
		text.color = active ? m_EnabledColor : m_DisabledColor;

		UILocalize local = text.gameObject.GetComponent<UILocalize>();
		// With a UILocalize component the label acts as a key and its translated text is shown;
		// otherwise the raw label is shown.
		if (local) {
			local.key = label;
			text.text = Localization.instance.Get(label);
		} else {
        	text.text = label;
		}
        ButtonAction buttonAction = button.GetComponent<ButtonAction>();
        buttonAction.action = action;

        sprite.color = active ? m_EnabledColor : m_DisabledColor;

        // Turning off the collider keeps an inactive button from being hit.
        button.collider.enabled = active;
    }

    protected void SetButtonScale(ref GameObject go) {
    	Transform label = null;
    	Transform background = null;
    	// Looks only at direct children named exactly Label and Background.
    	foreach ( Transform t in go.transform) {
    		if ( t.gameObject.name == "Label" ) {
    			label = t;
    		}
    		else if ( t.gameObject.name == "Background" ) {
    			background = t;
    		}
    	}

		// The button's x scale becomes the width value itself, such as 0.9, rather than being
		// multiplied by it.
		go.transform.localScale = RescaleX(go.transform.localScale, m_ButtonWidth);
		// Counter-scales the label's x: width 0.9 gives a factor of 1, so it is unchanged, and
		// width 1.8 halves it.
		label.localScale = RescaleX(label.localScale, (1/(m_ButtonWidth/0.9f))*label.localScale.x);

		UISlicedSprite sprite = background.gameObject.GetComponent<UISlicedSprite>();
		sprite.MakePixelPerfect();
    }

    /// <summary>
    /// Returns a copy of scale with x replaced, not multiplied.
    /// </summary>
    private Vector3 RescaleX(Vector3 scale, float xScale) {
    	Vector3 result = scale;
    	result.x = xScale;
    	return result;
    }
}
