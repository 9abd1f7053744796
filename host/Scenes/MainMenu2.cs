// The host's stand-in for the menu scene MainMenu2: the start flow, the music and the menu pages with their buttons.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static void MainMenu2()
	{
		Add<Hardware>(Make("Hardware"));
		Add<AudioSource>(Make("Music", null, "Music"), a => { a.clip = new AudioClip(); a.loop = true; });
		GameObject ui = Ui();

		GameObject main = Page(ui, "Main");
		GameObject areaSelect = Page(ui, "Area Select");
		GameObject prepare = Page(ui, "Level Prepare");
		GameObject settings = Page(ui, "Settings");
		GameObject credits = Page(ui, "Info - Credits");

		Text(main, "Title", "MenuUI_Page_Main");
		Add<UIDebug>(Add<UILabel>(Make("Debug", ui)).gameObject);
		UISwipeActivator areas = Areas(areaSelect);
		Add<UIButtonPlay>(Button(main, "Play", "Play"), b => { b.m_CurrentMenu = Collection(main); b.m_NextMenu = Collection(areaSelect); b.m_AreaSelectSwipe = areas; });
		Add<ButtonLoadMenu>(Button(main, "Options", "Settings"), b => b.m_MenuPage = "Settings");
		Add<ButtonLoadMenu>(Button(main, "Credits", "Credits"), b => b.m_MenuPage = "Info - Credits");
		Add<UIButtonURL>(Button(main, "Website", "More games"), b => b.m_URL = "http://www.example.com/soccer-moves");

		Text(areaSelect, "Title", "MenuUI_Page_AreaSelect");
		// Area Select is entered from Main (or a level): its Back goes there, past the pages it opens itself (Level Prepare,
		// the area unlocks), whose Back comes here.
		GameObject areaBack = Button(areaSelect, "Back", "Back");
		Add<ButtonLoadMenu>(areaBack, b => b.m_MenuPage = "Main");
		Add<UISimulateClickOnBack>(areaBack);
		Add<ButtonLoadMenu>(Button(areaSelect, "Prepare", "Prepare"));
		GameObject hints = Make("Hints", areaSelect);
		Add<UIHintSystem>(hints);
		string[] tips = { "Drag a player to run.", "Pass before the defender reaches you.", "Aim for the corners of the goal." };
		for (int i = 0; i < tips.Length; i++)
		{
			GameObject hint = Make("Hint " + (i + 1), hints);
			Add<UILabel>(hint, l => l.text = tips[i]);
			Add<UIHint>(hint, h => h.m_AvailableFrom = i);
		}

		Text(prepare, "Title", "MenuUI_Page_LevelPrepare");
		Back(prepare, "Area Select");
		Add<UIButtonLevelSelect>(Button(prepare, "Levels", "Levels"));

		Toggle(settings, "Sound", "Audio");
		Toggle(settings, "Vibration", "Vibrate");
		Add<UIButtonResetProgress>(Button(settings, "Reset", "Reset progress"));
		Back(settings, "Main");

		Text(credits, "Title", "MenuUI_Page_Credits");
		GameObject creditsMusic = Make("Credits Music", credits);
		Add<AudioSource>(creditsMusic, a => { a.clip = new AudioClip(); a.loop = true; });
		Add<UICreditScreen>(creditsMusic);
		GameObject names = Make("Names", Add<UIPanel>(Make("Names Panel", credits), p => p.clipping = UIDrawCall.Clipping.HardClip).gameObject);
		Add<UILabel>(names, l => l.text = "Game design\nProgramming\nArt\nMusic\nThanks for playing");
		Add<Animation>(names, a => { a.AddClip(new AnimationClip { length = 20f, wrapMode = WrapMode.Loop }, "Scroll"); });
		Add<UICreditsLabel>(names);
		Back(credits, "Main");

		GameObject flow = Make("StartupFlow");
		Add<StartupFlow>(flow);
		Add<StartupFlowStart>(Make("Start", flow));
		MoviePlayer movie = Add<MoviePlayer>(Make("Intro Movie Player"), m => m.m_MoviePath = "Intro.mp4");
		Add<StartupFlowIntroMovie>(Make("Intro Movie", flow), s => { s.m_CurrentState = StartupFlow.State.IntroMovie; s.m_NextState = StartupFlow.State.Menu; s.m_Movie = movie; });
		Add<StartupFlowMenu>(Make("Menu", flow), s => { s.m_CurrentState = StartupFlow.State.Menu; s.m_UI = Collection(main); });

		MenuShop(ui);
		MenuPlatform(ui);
	}

	// The NGUI root (the language, device or forced, with the fonts), the main camera with UICamera and the panel
	// that holds the pages, which it returns.
	static GameObject Ui()
	{
		GameObject ui = Make("UI Root");
		Add<UIRoot>(ui);
		Add<Localization>(ui, l => l.languages = new[] { "English", "French", "German", "Italian", "Spanish", "Portuguese", "Chinese" }
			.Select(n => (TextAsset)Resources.Load(n)).ToArray());
		Add<LocalizationLanguage>(ui, l => l.m_ForceLanguage = System.Environment.GetEnvironmentVariable("GAME_FORCE_LANGUAGE"));
		UIFont font = Add<UIFont>(Make("Font", ui));
		Add<LocalizationFont>(ui, f => { f.m_DefaultFonts = new[] { font }; f.m_ChineseFont = Add<UIFont>(Make("Chinese Font", ui)); });
		GameObject camera = Make("Main Camera", ui, "MainCamera");
		Add<Camera>(camera);
		Add<UICamera>(camera);
		return Add<UIPanel>(Make("Panel", camera)).gameObject;
	}

	// The area swiper: one option per area of the levels, with its name, its lock and its level buttons.
	static UISwipeActivator Areas(GameObject page)
	{
		GameObject go = Make("Areas", page);
		UISwipeActivator swipe = Add<UISwipeActivator>(go);
		Add<UIAreaUnlockAnim>(go);
		Add<UISwipeAnimator>(go);
		foreach (var area in FBGameManager.instance.levels.GroupBy(l => l.area))
		{
			GameObject option = Make(area.Key, go);
			swipe.options.Add(option);
			Add<BoxCollider>(option);
			Add<UIAreaUnlock>(option, a => a.m_AreaName = area.Key);
			Add<UIClickWithSwipe>(option, c => c.m_Activator = swipe);
			Add<EventButton>(option, e => e.m_EventName = "Area " + area.Key);
			Text(option, area.Key + " Name", "MenuUI_StadiumSelect_" + area.Key);
			GameObject areaLock = Make(area.Key + " Lock", option);
			Add<UISprite>(areaLock, s => s.spriteName = "Lock");
			Add<AudioSource>(areaLock);
			Add<UILock>(areaLock, l => { l.m_UnlockFX = Add<Animation>(Make("Unlock FX", areaLock)); l.m_Fireworks = Add<ParticleEmitter>(Make("Fireworks", areaLock)); });
			foreach (FBGameManager.Level level in area)
			{
				GameObject b = Button(option, level.sceneName, level.displayName);
				Add<LoadLevelAsync>(b, l => l.levelName = level.sceneName);
				Icon<UIScoreIcon>(b, level.sceneName + " Stars", "Stars0", "Stars1", "Stars2", "Stars3");
				Icon<UIRewardIcon>(b, level.sceneName + " Reward", "NoReward", "Reward");
			}
		}
		return swipe;
	}

	// A level icon that shows one of its sprites.
	static void Icon<T>(GameObject button, string name, params string[] sprites) where T : UIScoreIcon
	{
		GameObject icon = Make(name, button);
		Add<T>(icon, s => s.m_Sprites = sprites.Select(n => Add<UISprite>(Make(name, icon), sp => sp.spriteName = n)).ToArray());
	}

	// A menu page, shown at start when asked.
	static GameObject Page(GameObject parent, string name, bool showOnStart = false)
	{
		GameObject page = Make(name, parent);
		Add<UIMenuPage>(page, p => p.m_ShowOnStart = showOnStart);
		return page;
	}

	static UIWidgetCollection Collection(GameObject page)
	{
		return page.GetComponent<UIWidgetCollection>();
	}

	// A label translated from its key.
	static void Text(GameObject parent, string name, string key)
	{
		GameObject go = Make(name, parent);
		Add<UILabel>(go, l => l.text = key);
		Add<UILocalize>(go);
	}

	// The page's back button: the page shown before (the last one when this page shows), else (after a level or another
	// scene, which leaves no page history) the fallback page.
	static GameObject Back(GameObject page, string fallBack)
	{
		GameObject b = Button(page, "Back", "Back");
		Add<UIButtonPreviousMenu>(b, p => { p.m_UseLast = true; p.m_FallBackMenu = fallBack; p.m_HideIfNoPrevious = false; });
		return b;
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
