// One run of the game: registers the scenes, loads the first one, runs frames and carries out typed actions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class GameHost
{
	Vector2 m_Pointer;

	// Starts afresh (engine state, scenes) and loads the named scene.
	public void Start(string scene)
	{
		Engine.Reset();
		string language = Environment.GetEnvironmentVariable("GAME_DEVICE_LANGUAGE");
		if (!string.IsNullOrEmpty(language))
			Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language, true);
		Scenes.Register();
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	// Carries out one typed action; false on quit.
	public bool Do(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		string[] words = line.Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "click":
				Click(arg);
				break;
			case "press":
				m_Pointer = Point(arg);
				UICamera.Press(m_Pointer);
				Engine.Frame();
				break;
			case "drag":
				Vector2 to = Point(arg);
				UICamera.Drag(to - m_Pointer);
				m_Pointer = to;
				Engine.Frame();
				break;
			case "release":
				UICamera.Release();
				Engine.Frame();
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				Input.SetKey(key, true);
				Engine.Frame();
				Input.SetKey(key, false);
				Engine.Frame();
				break;
			case "type":
				GUI.Type(arg);
				Engine.Frame();
				break;
			case "wait":
				Engine.Advance(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "look":
				Console.WriteLine(Look());
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("Unknown action: " + line);
				break;
		}
		return true;
	}

	// A UI object by its name, else an immediate-mode GUI button by its text.
	public void Click(string name)
	{
		if (UICamera.Click(name))
		{
			Engine.Frame();
			return;
		}
		if (GUI.drawn.Any(d => d.EndsWith(": " + name) || d.Contains(name)))
		{
			GUI.Click(name);
			Engine.Frame();
			return;
		}
		Console.WriteLine("Nothing to click: " + name);
	}

	// What the screen shows: the scene, the shown pages, the labels, the clickable objects and the GUI texts.
	public string Look()
	{
		List<string> lines = new List<string>();
		lines.Add("Scene: " + Application.loadedLevelName);
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>())
			if (label.enabled && label.text.Length > 0)
				lines.Add("Label " + label.name + ": " + label.text.Replace("\n", " / "));
		lines.Add("Sprites: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(UISprite)).Cast<UISprite>()
			.Where(s => s.enabled).Select(s => s.name + "=" + s.spriteName)));
		lines.Add("Buttons: " + string.Join(", ", UICamera.Clickables().Select(go => go.name)));
		foreach (string d in GUI.drawn)
			lines.Add("GUI " + d);
		return string.Join(Environment.NewLine, lines);
	}

	public void Quit()
	{
		Engine.Quit();
	}

	static Vector2 Point(string arg)
	{
		string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
	}
}
