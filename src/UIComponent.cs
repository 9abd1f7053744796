using UnityEngine;

/// <summary>
/// A script that follows the UIWidgetCollection it belongs to: the collection hands it its render
/// state each time it is shown or hidden.
/// </summary>
public class UIComponent : MonoBehaviour
{
	/// <summary>
	/// By default the script runs only while its collection is shown.
	/// </summary>
	public virtual void SetUIRender(bool active, UIWidgetCollection collection)
	{
		enabled = active;
	}
}
