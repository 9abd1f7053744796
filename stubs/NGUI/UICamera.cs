// Stand-in for NGUI's UICamera: the UI camera, and the host's pointer routed as NGUI's raycast would send it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// Gets the pointer events that hit no UI object.
	public static GameObject fallThrough;

	// The layers whose colliders take the pointer's events (all by default).
	public int eventReceiverMask = -1;

	static GameObject s_Pressed;

	// The camera of the first UICamera in the scene.
	public static Camera mainCamera
	{
		get
		{
			UICamera ui = FindObjectOfType(typeof(UICamera)) as UICamera;
			return (ui != null) ? ui.camera : null;
		}
	}

	// Host: clicks the UI object of that name (the last made, when several); false when no such object can be hit.
	public static bool Click(string name)
	{
		GameObject target = null;
		foreach (GameObject go in Hittable())
			if (go.name == name)
				target = go;
		if (target == null)
			return false;
		Send(target, "OnPress", true);
		Send(target, "OnPress", false);
		Send(target, "OnClick", null);
		return true;
	}

	// Host: the pointer goes down at pos (in pixels); the press and what follows go to the collider under the pointer,
	// else to fallThrough.
	public static void Press(Vector2 pos)
	{
		Input.SetMouse(pos, true);
		s_Pressed = Raycast(pos) ?? fallThrough;
		Send(s_Pressed, "OnPress", true);
	}

	// NGUI's raycast: the nearest collider that an enabled UI camera sees under the pointer, or null.
	static GameObject Raycast(Vector2 pos)
	{
		foreach (UICamera ui in FindObjectsOfType(typeof(UICamera)))
		{
			RaycastHit hit;
			if (ui.enabled && ui.camera.enabled && Physics.Raycast(ui.camera.ScreenPointToRay(pos), out hit, float.MaxValue, ui.eventReceiverMask))
				return hit.collider.gameObject;
		}
		return null;
	}

	// Engine.Reset: nothing pressed, no fall-through object.
	internal static void Reset()
	{
		fallThrough = null;
		s_Pressed = null;
	}

	// Host: the held pointer moves by delta pixels.
	public static void Drag(Vector2 delta)
	{
		Input.SetMouse(Input.mousePosition + (Vector3)delta, Input.GetMouseButton(0));
		Send(s_Pressed, "OnDrag", delta);
	}

	// Host: the pointer goes up.
	public static void Release()
	{
		Input.SetMouse(Input.mousePosition, false);
		Send(s_Pressed, "OnPress", false);
		s_Pressed = null;
	}

	// Host: the objects a click can reach that have a script handling OnClick, in the order they were made.
	public static IEnumerable<GameObject> Clickables()
	{
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in Hittable())
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.enabled && HandlesClick(mb.GetType()) && !found.Contains(go))
					found.Add(go);
		return found;
	}

	// Active objects with an enabled collider: NGUI's raycast hits nothing else.
	static List<GameObject> Hittable()
	{
		List<GameObject> hits = new List<GameObject>();
		foreach (Collider c in FindObjectsOfType(typeof(Collider)))
			if (c.enabled && c.gameObject.activeInHierarchy && !hits.Contains(c.gameObject))
				hits.Add(c.gameObject);
		return hits;
	}

	static bool HandlesClick(Type type)
	{
		for (; type != null; type = type.BaseType)
			if (type.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
				return true;
		return false;
	}

	static void Send(GameObject go, string message, object value)
	{
		if (go != null)
			go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}
}
