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
		// Loaded as the game loads its scenes, so that it knows which one is loaded; a level is started as the game starts one.
		FBGameManager.Level level = FBGameManager.instance.levels.FirstOrDefault(l => l.sceneName == scene);
		if (level != null)
			FBGameManager.instance.LoadLevel(level);
		else
			FBGameManager.LoadScene(scene);
		Engine.Frame();
		// The boot scene goes on to the menu in its first frame: the menu gets its first frame too.
		if (Application.loadedLevelName != scene)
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
			case "pause":
			case "resume":
				Engine.Pause(words[0] == "pause");
				break;
			case "pinch":
				Pinch(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "sensor":
				Sensor(arg.Split(' ', StringSplitOptions.RemoveEmptyEntries));
				Engine.Advance(0.1f);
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
			// The click is taken in the next frame's OnGUI; what it changes is drawn in the frame after.
			GUI.Click(name);
			Engine.Frame();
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
		lines.Add("Pages: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(UIWidgetCollection)).Cast<UIWidgetCollection>()
			.Where(c => c.visible).Select(c => c.name)));
		foreach (UISwipeActivator swipe in UnityEngine.Object.FindObjectsOfType(typeof(UISwipeActivator)).Cast<UISwipeActivator>())
			if (swipe.gameObject.IsVisible() && swipe.selected != null)
				lines.Add("Swiper " + swipe.name + ": " + swipe.selected.name);
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>())
			if (label.enabled && label.text.Length > 0)
				lines.Add("Label " + label.name + ": " + label.text.Replace("\n", " / "));
		lines.Add("Sprites: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(UISprite)).Cast<UISprite>()
			.Where(s => s.enabled).Select(s => s.name + "=" + s.spriteName + (s is UIFilledSprite f ? " " + System.Math.Round(f.fillAmount * 100) + "%" : ""))));
		lines.Add("Buttons: " + string.Join(", ", UICamera.Clickables().Select(go => go.name)));
		// Where the characters, the goal and the ball are on the screen (pixels from the bottom left), to press them.
		string[] seen = UnityEngine.Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
			.Where(c => c.gameObject.layer == LayerMask.NameToLayer("Characters") || c.gameObject.layer == LayerMask.NameToLayer("Goal") || c.GetComponent<Rigidbody>())
			.Select(c => c.name + " " + Pixels(c.transform.position)).ToArray();
		if (seen.Length > 0)
			lines.Add("Seen: " + string.Join(", ", seen));
		// The keeper's marker of the side he leaves open, while the game shows it.
		foreach (Goalkeeper keeper in UnityEngine.Object.FindObjectsOfType(typeof(Goalkeeper)).Cast<Goalkeeper>())
			foreach (GameObject open in keeper.m_DirectionIndicatorsInactive.Where(o => o.active))
				lines.Add("Keeper " + keeper.name + " leaves open: " + open.name.Substring("Open ".Length));
		foreach (UIMapPin pin in UnityEngine.Object.FindObjectsOfType(typeof(UIMapPin)).Cast<UIMapPin>())
			lines.Add("Pin " + pin.name + ": " + pin.transform.localPosition);
		foreach (MouseLookOrientation m in UnityEngine.Object.FindObjectsOfType(typeof(MouseLookOrientation)).Cast<MouseLookOrientation>())
			lines.Add("Look " + m.name + ": " + m.transform.eulerAngles);
		foreach (string d in GUI.drawn)
			lines.Add("GUI " + d);
		return string.Join(Environment.NewLine, lines);
	}

	public void Quit()
	{
		Engine.Quit();
	}

	static string Pixels(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return (int)Math.Round(p.x) + " " + (int)Math.Round(p.y);
	}

	// Two fingers 200 pixels apart around the screen's centre move apart by d pixels (closer when negative), then lift.
	static void Pinch(float d)
	{
		Vector2 c = new Vector2(Screen.width / 2f, Screen.height / 2f), from = new Vector2(100, 0), to = from + new Vector2(d / 2, 0);
		Input.SetTouches(new Touch(0, c - from, Vector2.zero, TouchPhase.Began), new Touch(1, c + from, Vector2.zero, TouchPhase.Began));
		Engine.Frame();
		Input.SetTouches(new Touch(0, c - to, from - to, TouchPhase.Moved), new Touch(1, c + to, to - from, TouchPhase.Moved));
		Engine.Frame();
		Input.SetTouches(new Touch(0, c - to, Vector2.zero, TouchPhase.Ended), new Touch(1, c + to, Vector2.zero, TouchPhase.Ended));
		Engine.Frame();
	}

	// The device's sensors: gyro X Y Z (attitude, Euler degrees), compass X Y Z (magnetic field), accel X Y Z.
	static void Sensor(string[] w)
	{
		Vector3 v = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture));
		if (w[0] == "gyro")
			Input.gyro.attitude = Quaternion.Euler(v);
		else if (w[0] == "compass")
			Input.compass.rawVector = v;
		else
			Input.acceleration = v;
	}

	static Vector2 Point(string arg)
	{
		string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
	}
}
