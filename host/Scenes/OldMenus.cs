// The host's stand-in for the older scenes: MainMenu (Menu tree, name prompt), FBMenu (demo menu), the area, level, menu and command intros.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterOldMenus()
	{
		Application.RegisterScene("MainMenu", OldMainMenu);
		Application.RegisterScene("FBMenu", FBMenuScene);
		Application.RegisterScene("AreaIntro", AreaIntroScene);
		Application.RegisterScene("LevelIntro", () => Add<LevelIntro>(Make("LevelIntro")));
		Application.RegisterScene("MenuIntro", () => IntroLevel<MenuIntro>("", i => i.m_IntroMessage = "Welcome to the park!:Drag a player to run",
			"PauseAnimation", "ShowNextMessage", "PauseAnimation", "AnimationDone"));
		Application.RegisterScene("CommandIntro", () => IntroLevel<CommandIntro>("New move: the pass", null, "PauseAnimation", "AnimationDone"));
	}

	// The level-select tree of App/Levels (Menu, MenuState pages, ButtonatorFootball, LevelSceneMapper) and the name prompt.
	static void OldMainMenu()
	{
		Add<MainMenu>(Make("Name Prompt"));
		GameObject panel = Make("Panel");
		GameObject menu = Make("Menu");
		Add<ButtonatorFootball>(menu, b =>
		{
			b.m_Panel = panel;
			b.m_TemplateButton = OldButton<ButtonAction>(panel, "Button", "");
			b.m_Back = OldButton<ButtonAction>(panel, "Back", "Back");
			b.m_Back.transform.position = new Vector3(0, -2, 0);
			b.m_RewardIcon = RewardIcon(panel);
			b.m_EnabledColor = Color.white;
			b.m_DisabledColor = Color.gray;
		});
		Add<LevelSceneMapper>(menu, m => m.m_ConfigFile = "SceneList");
		OldPage<MenuState>(menu, "Main", 1);
		Add<Menu>(menu);
		GameObject play = OldPage<MenuState>(Make("1 Play", menu), "Play", 1).gameObject;
		OldPage<MenuStateLevel>(Make("1 Park", play), "Park", 3).m_Area = "Park";
		OldPage<MenuStateLevel>(Make("2 Pitch", play), "Pitch", 3).m_Area = "Pitch";
		OldPage<MenuStateSettings>(Make("2 Settings", menu), "Settings", 2).settings = new List<string> { "Vibration", "Audio" };
	}

	// The demo menu: FBMenu with its disclaimer, FBButtonator and LevelMenu (fills the levels when there are none).
	static void FBMenuScene()
	{
		GameObject panel = Make("Panel");
		GameObject disclaimer = OldButton<FBButtonAction>(null, "Disclaimer", "");
		GameObject menu = Make("Menu");
		Add<FBButtonator>(menu, b =>
		{
			b.m_Panel = panel;
			b.m_TemplateButton = OldButton<FBButtonAction>(panel, "Button", "");
			b.m_Back = OldButton<FBButtonAction>(panel, "Back", "Back");
			b.m_Back.transform.position = new Vector3(0, -2, 0);
			b.m_RewardIcon = RewardIcon(panel);
			b.m_DisabledColor = Color.gray;
		});
		Add<FBMenu>(menu, m => m.m_Disclamer = disclaimer);
		Add<LevelMenu>(menu, m => m.text = "# Demo levels\nAREA: Park\nPark1: 1\nPark2: 2\nPark3: 3\nAREA: Club\nPitch1: 1");
	}

	// The area intro card: it flips, waits for a key, ends; then the camera's flight ends the scene (EndAreaIntro).
	static void AreaIntroScene()
	{
		GameObject camera = Make("Main Camera", null, "MainCamera");
		Add<Camera>(camera);
		Add<EndAreaIntro>(camera);
		Clip(camera, "Fly", "EndScene");
		GameObject intro = Make("Area Intro");
		Clip(intro, "Card Flip", "Flip", "PauseAnimation", "AnimationDone");
		GameObject card = Make("Card", intro);
		Add<UITexture>(card);
		Add<AreaIntro>(intro, a =>
		{
			a.m_Front = new Texture2D(1, 1) { name = "Park Front" };
			a.m_Back = new Texture2D(1, 1) { name = "Park Back" };
			a.m_Exit = OldButton<FBButtonAction>(intro, "Exit", "Exit");
		});
	}

	// The first level with an intro card of kind T in place of the opponent's: its clip pauses until a key is pressed.
	static void IntroLevel<T>(string caption, System.Action<T> init, params string[] events) where T : Intro
	{
		Level(FBGameManager.instance.levels[0].sceneName, 0);
		GameObject card = GameObject.FindWithTag("Intro");
		Object.Destroy(card);
		GameObject intro = Make(typeof(T).Name, card.transform.parent.gameObject, "Intro");
		Clip(intro, "Intro", events);
		Add<UILabel>(Make("Message", intro), l => l.text = caption);
		Add<T>(intro, init);
	}

	// An Animation that does not start by itself, with one clip whose events fall one second apart, the last at its end.
	static void Clip(GameObject go, string name, params string[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = events.Length };
		for (int i = 0; i < events.Length; i++)
			clip.AddEvent(new AnimationEvent { time = i + 1, functionName = events[i] });
		Add<Animation>(go, a => { a.playAutomatically = false; a.AddClip(clip, name); });
	}

	// A MenuState page of the older tree, with its label and columns.
	static T OldPage<T>(GameObject go, string label, int columns) where T : MenuState
	{
		return Add<T>(go, s => { s.m_Label = label; s.m_Active = true; s.m_Columns = columns; });
	}

	// A button of the older menus: a collider, a click action, a "Label" and a sliced "Background".
	static GameObject OldButton<T>(GameObject parent, string name, string caption) where T : Component
	{
		GameObject b = Make(name, parent);
		Add<BoxCollider>(b, c => c.size = new Vector3(1f, 0.4f, 0f));
		Add<T>(b);
		Add<UILabel>(Make("Label", b), l => l.text = caption);
		Add<UISlicedSprite>(Make("Background", b), s => s.spriteName = "Button");
		return b;
	}

	static GameObject RewardIcon(GameObject panel)
	{
		GameObject icon = Make("Reward Icon", panel);
		Add<UISprite>(icon, s => s.spriteName = "Reward");
		return icon;
	}
}
