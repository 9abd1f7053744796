using UnityEngine;
using System.Collections.Generic;

public static class ProjectExtentions
{
	/// <summary>
	/// Shows or hides the UI of an object: a collection through ShowUI and HideUI, anything else by
	/// its widgets and colliders. Nothing shows inside a hidden collection.
	/// </summary>
	public static void SetUI(this GameObject go, bool visible)
	{
		UIWidgetCollection collection = go.GetComponent<UIWidgetCollection>();
		if (collection)
		{
			if (visible)
			{
				collection.ShowUI();
			}
			else
			{
				collection.HideUI();
			}
			return;
		}
		
		visible = visible && go.IsVisible();
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>())
		{
			widget.enabled = visible;
		}
		foreach (Collider col in go.GetComponentsInChildren<Collider>())
		{
			col.enabled = visible;
		}
	}
	
	/// <summary>
	/// True while the object is active and the collection it belongs to, if any, is shown.
	/// </summary>
	public static bool IsVisible(this GameObject go)
	{
		UIWidgetCollection collection = UIWidgetCollection.GetParentCollection(go);
		return go.active && (collection == null || collection.visible);
	}
	
	public static bool IsVisible(this Component component)
	{
		return component.gameObject.IsVisible();
	}
	
	/// <summary>
	/// GetComponent that reports a missing component instead of failing later.
	/// </summary>
	public static T GetSafeComponent<T>(this GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
		{
			Debug.LogError(go.name + " has no " + typeof(T).Name);
		}
		return component;
	}
	
	/// <summary>
	/// Replaces each {key} by its value: "{x}/{y}.png" with x 3 and y 5 gives "3/5.png".
	/// </summary>
	public static string FormatWith(this string format, Dictionary<string, string> values)
	{
		foreach (KeyValuePair<string, string> pair in values)
		{
			format = format.Replace("{" + pair.Key + "}", pair.Value);
		}
		return format;
	}
}
