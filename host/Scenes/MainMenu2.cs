// The host's stand-in for the menu scene MainMenu2.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static void MainMenu2()
	{
		GameObject camera = Make("Main Camera", null, "MainCamera");
		Add<Camera>(camera);
		Add<Hardware>(Make("Hardware"));
		GameObject ui = Ui();

		GameObject settings = Page(ui, "Settings", true);
		Toggle(settings, "Sound", "Audio");
		Toggle(settings, "Vibration", "Vibrate");
		MenuShop(ui);
		MenuPlatform(ui);
	}

	// The NGUI root: the UI camera, the language (device or forced, with the fonts) and the default font.
	static GameObject Ui()
	{
		GameObject ui = Make("UI Root");
		Add<UIRoot>(ui);
		GameObject uiCamera = Make("UI Camera", ui);
		Add<Camera>(uiCamera);
		Add<UICamera>(uiCamera);
		Add<Localization>(ui, l => l.languages = new[] { "English", "French", "German", "Italian", "Spanish", "Portuguese", "Chinese" }
			.Select(n => (TextAsset)Resources.Load(n)).ToArray());
		Add<LocalizationLanguage>(ui, l => l.m_ForceLanguage = System.Environment.GetEnvironmentVariable("GAME_FORCE_LANGUAGE"));
		UIFont font = Add<UIFont>(Make("Font", ui));
		Add<LocalizationFont>(ui, f => { f.m_DefaultFonts = new[] { font }; f.m_ChineseFont = Add<UIFont>(Make("Chinese Font", ui)); });
		return ui;
	}

	// A menu page, shown at start when asked.
	static GameObject Page(GameObject parent, string name, bool showOnStart = false)
	{
		GameObject page = Make(name, parent);
		Add<UIMenuPage>(page, p => p.m_ShowOnStart = showOnStart);
		return page;
	}

	// A clickable object: a box collider, a sprite and a caption.
	static GameObject Button(GameObject parent, string name, string caption = null)
	{
		GameObject b = Make(name, parent);
		Add<BoxCollider>(b);
		Add<UISprite>(Make("Background", b), s => s.spriteName = "Button");
		if (caption != null)
			Add<UILabel>(Make("Label", b), l => l.text = caption);
		return b;
	}

	// A sound or vibration switch (UIButtonToggleHardware) with its on and off sprites.
	static void Toggle(GameObject page, string name, string key)
	{
		GameObject b = Button(page, name, name);
		Add<UIButtonToggleHardware>(b, t =>
		{
			t.m_SettingKey = key;
			t.m_OnSprite = Add<UISprite>(Make(name + " On", b), s => s.spriteName = "On");
			t.m_OffSprite = Add<UISprite>(Make(name + " Off", b), s => s.spriteName = "Off");
		});
	}
}
