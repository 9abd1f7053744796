// The host's stand-in for the game's scene files: one builder per scene name the game loads.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public const string First = "Boot";

	public static void Register()
	{
		Application.RegisterScene("MainMenu2", MainMenu2);
		RegisterLevels();
		RegisterPlatformScenes();
		RegisterOldMenus();
	}

	// Each part of the game adds its own scenes and objects (one file each).
	static partial void RegisterLevels();
	static partial void RegisterPlatformScenes();
	static partial void RegisterOldMenus();
	static partial void MenuShop(GameObject ui);
	static partial void MenuPlatform(GameObject ui);
	static partial void LevelShop(GameObject level);
	static partial void LevelPlatform(GameObject level);

	// A new object, at its parent's origin when given one (a scene file holds a child's place under its parent).
	static GameObject Make(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
		}
		if (tag != null)
			go.tag = tag;
		return go;
	}

	// Adds a component and sets its inspector values before the scene wakes it.
	static T Add<T>(GameObject go, Action<T> init = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (init != null)
			init(c);
		return c;
	}
}
