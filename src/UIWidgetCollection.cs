using UnityEngine;

/// <summary>
/// A group of widgets shown and hidden together: a menu page, a dialog, a panel. It owns the objects
/// below it up to any nested collection. Rendering switches the widgets and colliders it owns, hands
/// the state to its UIComponents and then sends OnShow or OnHide to its objects.
/// </summary>
public class UIWidgetCollection : MonoBehaviour
{
	/// <summary>
	/// Shown at start, and shown again with the collection around it.
	/// </summary>
	public bool m_ShowOnStart;
	
	// Widgets are on until something hides them.
	bool m_Visible = true;
	
	public bool visible
	{
		get { return m_Visible; }
	}
	
	public virtual void Start()
	{
		// A collection inside a hidden one waits for that one to show it.
		if (m_ShowOnStart && (transform.parent == null || transform.parent.gameObject.IsVisible()))
		{
			ShowUI();
		}
		else if (m_Visible)
		{
			HideUI();
		}
	}
	
	/// <summary>
	/// Shows this collection in place of the shown collections of the same kind beside it, so a
	/// page replaces the page that was shown and a dialog the dialog.
	/// </summary>
	public void ShowUI()
	{
		if (transform.parent != null)
		{
			foreach (Transform sibling in transform.parent)
			{
				UIWidgetCollection other = sibling.GetComponent<UIWidgetCollection>();
				if (other && other != this && other.m_Visible && other.GetType() == GetType())
				{
					other.HideUI();
				}
			}
		}
		SetUIRender(true);
	}
	
	public void HideUI()
	{
		SetUIRender(false);
	}
	
	protected virtual void SetUIRender(bool active)
	{
		m_Visible = active;
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			if (Owns(widget))
			{
				widget.enabled = active;
			}
		}
		foreach (Collider col in GetComponentsInChildren<Collider>(true))
		{
			if (Owns(col))
			{
				col.enabled = active;
			}
		}
		foreach (UIComponent component in GetComponentsInChildren<UIComponent>(true))
		{
			if (Owns(component))
			{
				component.SetUIRender(active, this);
			}
		}
		// Nested collections are hidden with this one; those shown on start come back with it.
		foreach (UIWidgetCollection nested in GetComponentsInChildren<UIWidgetCollection>(true))
		{
			if (nested != this && Owns(nested.transform.parent) && (active ? nested.m_ShowOnStart : nested.m_Visible))
			{
				nested.SetUIRender(active);
			}
		}
		// Sent last, so that what the receivers change stays as they leave it.
		foreach (Transform child in GetComponentsInChildren<Transform>())
		{
			if (Owns(child))
			{
				child.SendMessage(active ? "OnShow" : "OnHide", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	bool Owns(Component component)
	{
		return GetParentCollection(component.gameObject) == this;
	}
	
	/// <summary>
	/// The collection on the object or on its nearest ancestor that has one; null when there is none.
	/// </summary>
	public static UIWidgetCollection GetParentCollection(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIWidgetCollection collection = t.GetComponent<UIWidgetCollection>();
			if (collection)
			{
				return collection;
			}
		}
		return null;
	}
}
