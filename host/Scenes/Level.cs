// The host's stand-in for the level scenes: one builder serves every level named in Levels_json.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public static partial class Scenes
{
	// What differs between levels, by their order in Levels_json: the objective and the free defender.
	static readonly Type[] s_Objectives = { typeof(RewardShotAccuracy), typeof(RewardGoalHotSpot), typeof(RewardIdealPosition), typeof(RewardOneTwo), typeof(RewardTriggerFail), typeof(RewardTeamWork), typeof(RewardBackToBasics) };
	// The inspector text of each objective kind: what its class judges.
	static readonly string[] s_ObjectiveTexts = { "Shoot with over half accuracy", "Score through the hot spot in the top corner", "Shoot from the ideal spot and score",
		"Play a one-two and score", "Make the defender's tackle fail, then score", "Get the ball to every player, then score", "Score with no upgraded move, Super Complete or costume" };
	// Park's area count leaves two of its levels out (UIAreaStatBonus): these two hold no objective.
	static readonly string[] s_NoObjective = { "Park9", "Park10" };
	/// <summary>
	/// Picked by kind modulo the array length, so defenders repeat every four levels: kind 5 gives
	/// 5 % 4 = 1, a Journeyman.
	/// </summary>
	static readonly Type[] s_Defenders = { typeof(Hardman), typeof(Journeyman), typeof(Elegant), typeof(Wingback) };

	/// <summary>
	/// Registers one scene builder for each entry of Levels_json, in file order, so an entry's
	/// index becomes its kind and picks its defender, objective and run count.
	/// </summary>
	static partial void RegisterLevels()
	{
		// Levels_json must be a TextAsset holding a JSON array of objects with a "sceneName"
		// string; if the resource is absent, the null cast fails when .text is read.
		JsonData levels = JsonMapper.ToObject(((TextAsset)Resources.Load("Levels_json")).text);
		// An empty array registers no levels.
		for (int i = 0; i < levels.Count; i++)
		{
			string scene = (string)levels[i]["sceneName"];
			// The loop variable is copied because a C# for-loop variable is shared by every
			// iteration: a lambda that captured i would see levels.Count when it runs.
			int kind = i;
			// Only the final entry gets the end movie.
			bool last = i == levels.Count - 1;
			Application.RegisterScene(scene, () => Level(scene, kind, last));
		}
	}

	/// <summary>
	/// Builds one level in a fixed order: pitch and goal, the footballers, ball and cameras, then
	/// the Recorder, flow, UI, objective and menus. The defender is made before the objective
	/// because RewardTriggerFail takes it as its opponent, and the menu root is passed on to the
	/// shop and platform builders.
	/// </summary>
	static void Level(string scene, int kind, bool last = false)
	{
		GameObject pitch = Make("Plane", null, "Pitch");
		pitch.layer = LayerMask.NameToLayer("Pitch");
		// The collider is wider than the drawn 32 by 20 pitch; centred at y -0.61 with height 1,
		// its top face is at -0.61 + 0.5 = -0.11.
		Add<BoxCollider>(pitch, c => { c.size = new Vector3(36, 1, 24); c.center = new Vector3(0, -0.61f, 0); });
		Add<Renderer>(pitch, r => r.size = new Vector3(32, 0, 20));
		Add<Grid>(Make("Grid"));

		GameObject goal = Make("Goal");
		goal.layer = LayerMask.NameToLayer("Goal");
		// The trigger is 1 deep, 2.4 high and 7 wide around this point, so it spans x 14 to 15, y
		// 0 to 2.4 and z -3.5 to 3.5.
		goal.transform.position = new Vector3(14.5f, 1.2f, 0);
		Add<BoxCollider>(goal, c => { c.isTrigger = true; c.size = new Vector3(1, 2.4f, 7); });
		Add<Goal>(goal);
		GameObject indicator = Make("Goal Indicator", null, "GoalIndicator");
		indicator.transform.position = new Vector3(14, 0, 0);
		Add<Renderer>(indicator);
		Add<Animation>(indicator, a => a.playAutomatically = false);

		// Players face +x, toward the goal; the striker starts at x -6.
		Player striker = Footballer<Player>("Striker", new Vector3(-6, 0, 0), "Player");
		Footballer<Player>("Winger", new Vector3(-4, 0, 6), "Player");
		GridOpponent defender = Footballer<GridOpponent>("Defender", new Vector3(0, 0, 0), "Opponent");
		// Each pair is steps forward then steps right; "2 0" is a run two cells straight ahead.
		Moves(defender, GridMove.Type.Run, "1 0,1 1,1 -1,0 1,0 -1,2 0");
		Moves(defender, GridMove.Type.Tackle, "0 0,1 0,1 1,1 -1,0 1,0 -1");
		Moves(defender, GridMove.Type.Intercept, "0 1,0 -1,1 0,1 1,1 -1");
		// The keeper stands at x 12, between the defender and the goal mouth at x 14.
		Goalkeeper keeper = Footballer<Goalkeeper>("Keeper", new Vector3(12, 0, 0), "Opponent");
		keeper.m_CanSave = true;
		// One marker a direction, named after it, in the enum's order: Visualise indexes them by CommandSave.openDirection.
		keeper.m_DirectionIndicators = Children(keeper.gameObject, "Dive", Enum.GetNames(typeof(CommandSave.Direction)));
		// The second set is named "Open <direction>"; GameHost.Look lists each active one and
		// strips the "Open " prefix to report the side left open.
		keeper.m_DirectionIndicatorsInactive = Children(keeper.gameObject, "Open", Enum.GetNames(typeof(CommandSave.Direction)));
		Moves(keeper, GridMove.Type.Save, "0 0");
		Moves(keeper, GridMove.Type.Run, "0 -1,0 1");
		// The free defender stands off to the striker's right (z -5), short of the goal.
		Defender(s_Defenders[kind % s_Defenders.Length], new Vector3(8, 0, -5));

		GameObject ball = Make("Ball");
		// The striker is turned 90 degrees, so his Ball Point at local z 0.7 lies at world x +0.7;
		// the ball is placed on that point, at x -5.3.
		ball.transform.position = striker.transform.position + new Vector3(0.7f, 0, 0);
		Add<Rigidbody>(ball);
		Add<SphereCollider>(ball, c => c.radius = 0.11f);
		Add<AudioSource>(ball);
		Add<TrailRenderer>(Make("Trail", ball), t => t.enabled = false);
		// Both trails are child emitters of the ball, so they follow it.
		Add<Ball>(ball, b => { b.m_FXTrail = Add<ParticleEmitter>(Make("FX Trail", ball)); b.m_FXTrailUpgrade = Add<ParticleEmitter>(Make("FX Trail Upgrade", ball)); });

		GameObject camera = Make("Main Camera", null, "MainCamera");
		camera.transform.position = new Vector3(0, 14, -16);
		camera.transform.rotation = Quaternion.Euler(40, 0, 0);
		Add<Camera>(camera);
		Add<AudioListener>(camera);
		Add<CameraScroll>(camera);
		Add<CameraPlay>(camera, c => c.m_AnimationLength = 0.5f);
		// The shot camera keeps the goal in view, 3 up and 6 back, with a 45 degree field of view.
		Add<CameraShoot>(camera, c => { c.m_LookTarget = goal; c.m_HeightOffset = 3; c.m_BackOffset = 6; c.m_FovAtShoot = 45; c.m_AnimationLength = 0.5f; });
		Add<CameraFail>(camera, c => c.m_AnimationLength = 0.5f);
		Add<CameraCloseUp>(camera, c => c.m_AnimationLength = 0.5f);
		Add<CameraCostume>(camera, c => { c.m_AnimationLength = 2; c.m_Radius = 4; c.m_CameraOffset = new Vector3(0, 1, 4); });

		Recorder(kind);
		Add<GameFlow>(Make("GameFlow"));
		GameObject audio = Make("Level Audio");
		Add<AudioSource>(audio);
		// Three separate clips are made, so the score sound has three entries.
		Add<LevelAudio>(audio, a => { a.m_SFXScore = Clips(3); a.m_SFXFail = new AudioClip(); });

		GameObject ui = Make("UI Root");
		Add<UIRoot>(ui);
		GameObject uiCamera = Make("UI Camera", ui, "NGUICamera");
		// The UI camera component is turned off; the UICamera on the same object still receives
		// clicks by name.
		Add<Camera>(uiCamera, c => c.enabled = false);
		// The HUD's buttons take clicks by name; a press on the screen goes past them to the pitch (the fall-through).
		Add<UICamera>(uiCamera, u => u.eventReceiverMask = 0);
		GameObject fade = Make("Screen Fade", ui, "ScreenFade");
		Add<UISprite>(fade, s => s.spriteName = "Black");
		Add<ScreenFade>(fade);
		Add<UILabel>(Make("Result Text", ui, "GUIResult"), l => l.enabled = false);
		GameObject hint = Make("Hint", ui);
		Add<UILabel>(hint, l => l.text = "Hold a player and drag to run");
		// The hint label is tied to the Record state only.
		Add<StaticGUI>(Make("Static GUI"), g => g.m_GUIElements = new[] { new StaticGUI.GUIState { m_Element = hint, m_StatesActive = new[] { GameFlow.State.Record } } });
		Intro(ui);

		// A scene missing from s_NoObjective gets an objective.
		if (Array.IndexOf(s_NoObjective, scene) < 0)
		{
			GameObject objective = Make("Level Objective");
			// The component is added by type name; kind 8 gives 8 % 7 = 1, RewardGoalHotSpot.
			FBReward reward = (FBReward)objective.AddComponent(s_Objectives[kind % s_Objectives.Length].Name);
			reward.m_RewardName = "Objective";
			// Uses the same index as the type, so s_Objectives and s_ObjectiveTexts must keep
			// equal length and matching order.
			reward.m_Discription = s_ObjectiveTexts[kind % s_Objectives.Length];
			if (reward is RewardTriggerFail)
				((RewardTriggerFail)reward).m_Opponents = new List<Player> { defender };
		}
		// This box spans x 13.5 to 14.1, y 1.4 to 2.4 and z 2.1 to 3.5: the upper corner of the
		// goal mouth, reaching its front face at x 14.
		Spot("GoalHotSpot", new Vector3(13.8f, 1.9f, 2.8f), new Vector3(0.6f, 1, 1.4f));
		// A 3 by 3 area around (-3, -5), left of the striker and behind the defender.
		Spot("IdealSpot", new Vector3(-3, 0.5f, -5), new Vector3(3, 1, 3));

		GameObject menu = InGameMenu(ui);
		// Only the first level in Levels_json gets the tutorial.
		if (kind == 0)
			Tutorial(ui);
		// The game's last level ends with a movie, then the credits.
		if (last)
			Add<PlayMovieAtEnd>(Make("End Movie"), p => Add<MoviePlayer>(p.gameObject, m => m.m_MoviePath = "Ending.mp4"));
		LevelShop(menu);
		LevelPlatform(menu);
	}

	// A player or grid opponent: tag, layer, controller (a trigger: the ball passes through characters), bones, FX.
	static T Footballer<T>(string name, Vector3 at, string tag) where T : Player
	{
		// The tag decides the facing below: "Player" turns 90 degrees to face +x, anything else
		// -90 to face the striker's side.
		GameObject go = Make(name, null, tag);
		go.layer = LayerMask.NameToLayer("Characters");
		go.transform.position = at;
		go.transform.rotation = Quaternion.Euler(0, tag == "Player" ? 90 : -90, 0);
		// The configure lambda fills the bones, markers and effect emitters, each as a child of
		// this character.
		T p = Add<T>(go, c =>
		{
			c.m_Animation = Add<Animation>(go);
			c.m_AnimPropBone = Make("Ball Point", go).transform;
			c.m_AnimPropBone.localPosition = new Vector3(0, 0, 0.7f);
			c.m_RootBone = Make("Hips", go).transform;
			c.m_RootBone.localPosition = new Vector3(0, 1, 0);
			c.m_Indicator = Make("Indicator", go);
			c.m_Highlight = Make("Highlight", go);
			c.m_ParticleTrail = Add<ParticleEmitter>(Make("Run Trail", go));
			c.m_UndoFX = Add<ParticleEmitter>(Make("Undo FX", go));
			c.m_UndoPassFX = Add<ParticleEmitter>(Make("Undo Pass FX", go));
		});
		// Controller adds no CharacterController; it reads the one already on the object.
		Controller(go);
		Add<CharacterLook>(go, l => l.m_LookBone = Make("Head", go).transform);
		return p;
	}

	static void Controller(GameObject go)
	{
		// Expects a CharacterController on the object; otherwise cc is null and the next line
		// throws.
		CharacterController cc = go.GetComponent<CharacterController>();
		cc.center = new Vector3(0, 1, 0);
		// Set as a trigger so the ball passes through characters instead of bouncing off them.
		cc.isTrigger = true;
	}

	// Grid markers of one kind, "forward right" steps separated by commas.
	static void Moves(GridOpponent opponent, GridMove.Type type, string steps)
	{
		// Split on commas only, with no trimming: each step must be exactly "forward right" with
		// one space, as in "1 -1". A space beside a comma leaves an empty field, and int.Parse
		// then throws.
		foreach (string step in steps.Split(','))
		{
			string[] fr = step.Split(' ');
			// A marker is named by type and step, such as "Run 1 0", and made a child of the
			// opponent so it moves with him.
			GameObject m = Make(type + " " + step, opponent.gameObject);
			Add<Renderer>(m);
			Add<GridMove>(m, g => { g.m_Type = type; g.m_StepsForward = int.Parse(fr[0]); g.m_StepsRight = int.Parse(fr[1]); });
		}
	}

	// A free-roaming defender of the given kind, with its vision.
	static void Defender(Type kind, Vector3 at)
	{
		GameObject go = Make(kind.Name, null, "Opponent");
		go.layer = LayerMask.NameToLayer("Characters");
		go.transform.position = at;
		// Added by type name, so kind must name an Opponent subclass; s_Defenders holds only such
		// types.
		Opponent o = (Opponent)go.AddComponent(kind.Name);
		o.m_Animation = Add<Animation>(go);
		o.m_Indicator = Make("Indicator", go);
		// The vision child sees 4 units around the defender.
		o.m_Vision = Add<Vision>(Make("Vision", go), v => v.range = 4);
		o.m_MaxSpeed = 4;
		Controller(go);
	}

	/// <summary>
	/// Returns one new child per name, in the order of names and named "&lt;prefix&gt;
	/// &lt;name&gt;".
	/// </summary>
	static GameObject[] Children(GameObject parent, string name, string[] names)
	{
		GameObject[] list = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
			list[i] = Make(name + " " + names[i], parent);
		return list;
	}

	/// <summary>
	/// Each entry is a separate new clip.
	/// </summary>
	static AudioClip[] Clips(int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
			clips[i] = new AudioClip();
		return clips;
	}

	// A trigger the objectives look for by name.
	static void Spot(string name, Vector3 at, Vector3 size)
	{
		GameObject go = Make(name);
		go.transform.position = at;
		Add<BoxCollider>(go, c => { c.isTrigger = true; c.size = size; });
	}

	// The Recorder and its command prefabs: index 0 the base command, higher the upgraded ones (shots have no level 1).
	static void Recorder(int kind)
	{
		// The Recorder's own object also parents the scene templates below.
		GameObject go = Make("Recorder");
		Add<AudioSource>(go);
		Add<Recorder>(go, r =>
		{
			// The first three levels give one run; later levels give two.
			r.m_NumRuns = kind < 3 ? 1 : 2;
			r.m_NumPasses = 1;
			// The same shot object fills slots 0 and 1, since shots have no upgraded level 1; a
			// max distance of -1 is kept on it and on the defensive templates.
			CommandShoot shoot = Cmd<CommandShoot>("Shoot", -1);
			r.m_RunCommands = new Command[] { Cmd<CommandRun>("Run", 8), Cmd<CommandDribble>("Dribble", 8), Cmd<CommandFlickRun>("Flick Run", 8), Cmd<CommandSuperFlickRun>("Super Flick Run", 8) };
			r.m_PassCommands = new Command[] { Cmd<CommandPass>("Pass", 12), Cmd<CommandBendPass>("Bend Pass", 12), Cmd<CommandChip>("Chip", 12), Cmd<CommandSuperChip>("Super Chip", 12) };
			r.m_ShootCommands = new Command[] { shoot, shoot, Cmd<CommandCurveShot>("Curve Shot", -1), Cmd<CommandSuperCurveShot>("Super Curve Shot", -1) };
			r.m_WaitCommand = Cmd<CommandWait>("Wait", 0);
			// With a parent these templates stay in the scene and are not registered as prefabs.
			r.m_TemplateTackle = Cmd<CommandTackle>("Tackle", -1, go);
			r.m_TemplateIntercept = Cmd<CommandIntercept>("Intercept", -1, go);
			r.m_TemplateSave = Cmd<CommandSave>("Save", -1, go);
		});
	}

	// A command prefab (or, with a parent, a scene template for previews) with its indicators, line and timing meter.
	static T Cmd<T>(string name, float maxDistance, GameObject parent = null) where T : Command
	{
		GameObject go = Make(name, parent);
		Add<AudioSource>(go);
		// The command is added before its parts, so the type checks below run on the real
		// component.
		T c = Add<T>(go);
		CommandTarget t = c as CommandTarget;
		if (t != null)
		{
			t.m_MaxDistance = maxDistance;
			// Only CommandPass, and any type derived from it, gets aim inaccuracy (0.02); other
			// targeted commands aim exactly.
			t.m_InAccuracyScale = c is CommandPass ? 0.02f : 0;
			t.m_TargetIndicator = Shape("Target", go);
			t.m_DistanceIndicator = Shape("Range", go);
			t.m_AdditionalDistanceIndicator = Shape("Extra Range", go);
			t.m_LineRenderer = Line("Line", go);
		}
		Command cmd = c;
		// Only these three kinds, and their subclasses, get a timing meter.
		if (cmd is CommandFlickRun || cmd is CommandChip || cmd is CommandCurveShot)
			Add<TimingElement>(go, e => e.m_Meter = Add<Animation>(Make("Meter", go)));
		// An else-if chain: the first matching type takes the curve line, so a type matching two
		// tests is handled by the earlier one.
		if (cmd is CommandDribble dribble)
			dribble.m_CurvedLine = Line("Curve", go);
		else if (cmd is CommandChip chip)
			chip.m_CurvedLine = Line("Curve", go);
		else if (cmd is CommandBendPass bend)
			bend.m_CurvedLine = Line("Curve", go);
		else if (cmd is CommandCurveShot curve)
			curve.m_CurvedLine = Line("Curve", go);
		if (cmd is CommandShoot shoot)
		{
			// Shots get an accuracy animation and three shot sounds.
			shoot.m_AccuracyAnim = Add<Animation>(Make("Accuracy", go));
			shoot.m_ShotSFX = Clips(3);
		}
		// Without a parent the object is registered as "Prefabs/<name>", so names must be unique;
		// Shoot is built once, so it is registered once.
		if (parent == null)
			Resources.Register("Prefabs/" + name, go);
		return c;
	}

	/// <summary>
	/// A named child that carries only a Renderer.
	/// </summary>
	static GameObject Shape(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		Add<Renderer>(go);
		return go;
	}

	/// <summary>
	/// A Shape that also draws a ProceduralLine.
	/// </summary>
	static ProceduralLine Line(string name, GameObject parent)
	{
		GameObject go = Shape(name, parent);
		return Add<ProceduralLine>(go);
	}

	// The opponent's intro card: it flips twice and ends through its clip's AnimationDone event.
	static void Intro(GameObject ui)
	{
		// The card is tagged "Intro" and sits under the UI root.
		GameObject card = Make("Intro", ui, "Intro");
		AnimationClip clip = new AnimationClip();
		clip.name = "Intro";
		clip.length = 2;
		// The events fire at 0.5 and 1 seconds to flip the card and at 2, the clip's end, to
		// finish the intro.
		foreach (KeyValuePair<float, string> e in new Dictionary<float, string> { { 0.5f, "Flip" }, { 1, "Flip" }, { 2, "AnimationDone" } })
			clip.AddEvent(new AnimationEvent { time = e.Key, functionName = e.Value });
		Add<Animation>(card, a => a.AddClip(clip, "Intro"));
		Add<UITexture>(Make("Card", card));
		Add<OpponentIntro>(card, o =>
		{
			o.m_Quote = "Nobody gets past me";
			o.m_PersotalityItems = Make("Personality", card);
			o.m_BehaviourItems = Make("Behaviour", card);
			o.m_CardNo = Make("Card No", card);
			Add<UILabel>(o.m_CardNo);
		});
	}

	// The HUD with its tools and buttons, the objective panel, the result screen and the dialogs.
	static GameObject InGameMenu(GameObject ui)
	{
		// Returned to the caller, so shop and platform objects are added under this root.
		GameObject root = Make("In Game Menu", ui, "InGameMenu");
		GameObject hud = Make("HUD", root);
		GameObject result = Make("Result", root);
		GameObject buttons = Make("Result Buttons", result);
		Add<UIExitToMenuOnBack>(buttons);
		Add<AudioSource>(result);
		Add<Animation>(result);
		// The result screen is captured here because the InGameMenu below holds a reference to it.
		UIResult screen = Add<UIResult>(result, r =>
		{
			r.m_Buttons = buttons;
			r.m_Goal = Make("Goal Score", result);
			r.m_Bonus = Make("Bonus", result);
			r.m_Credit = new[] { Credit(result, "Coins", FBGameManager.CreditType.Coins), Credit(result, "Fame", FBGameManager.CreditType.Fame) };
			r.m_GoalFX = Add<Animation>(Make("Goal FX", result));
			r.m_BonusFX = Add<Animation>(Make("Bonus FX", result));
			// Each tier row has four sprites, Star0 to Star3.
			r.m_GoalTierIconBefore = Icons<UIResultScoreIcon>(r.m_Goal, "Tier Before", 4, (i, s) => i.m_Sprites = s);
			r.m_GoalTierIconAfter = Icons<UIResultScoreIcon>(r.m_Goal, "Tier After", 4, (i, s) => i.m_Sprites = s);
			r.m_UIGoalCredit = Label(r.m_Goal, "Goal Coins", "").GetComponent<UILabel>();
			r.m_RewardIconBefore = Icons<UIResultRewardIcon>(r.m_Bonus, "Objective Before", 2, (i, s) => i.m_Sprites = s);
			r.m_UIRewardCredit = Label(r.m_Bonus, "Bonus Fame", "").GetComponent<UILabel>();
			r.m_NewUpgrade = Make("New Upgrade", result);
			r.m_NewUpgradeIcon = Add<UISprite>(Make("New Upgrade Icon", r.m_NewUpgrade));
			r.m_NewUpgradeName = Label(r.m_NewUpgrade, "New Upgrade Name", "").GetComponent<UILabel>();
			r.m_NewUpgradeFX = Add<Animation>(Make("New Upgrade FX", r.m_NewUpgrade));
			r.m_NewUpgradeParticles = Add<ParticleEmitter>(r.m_NewUpgrade);
			r.m_CoinMultiplier = Make("Coin Multiplier", result);
			r.m_EnergySection = Make("Energy Section", result);
			r.m_CreditSFX = new AudioClip();
			r.m_SFXEndLoop = new AudioClip();
			r.m_GoalScoreSFX = Clips(3);
			GameObject areaEnd = Make("Area End", result);
			r.m_AreaEnd = Add<UIWidgetCollection>(areaEnd);
			// The text keeps an "{area}" placeholder in its string.
			Add<UIAreaEnd>(areaEnd, a => { a.m_UICongratulations = Label(areaEnd, "Congratulations", "{area} done!").GetComponent<UILabel>(); a.m_UIGoldCount = Label(areaEnd, "Gold Count", "").GetComponent<UILabel>(); });
			r.m_AreaEndGold = AreaStat<UIAreaStatGold>(areaEnd, "Area Gold");
			r.m_AreaEndBonus = AreaStat<UIAreaStatBonus>(areaEnd, "Area Bonus");
		});
		GameObject panel = Make("Objective Panel", root);
		Add<BoxCollider>(panel);
		Add<AudioSource>(panel);
		Add<Animation>(panel, a => a.playAutomatically = false);
		UIRewardInfoDisplay display = Add<UIRewardInfoDisplay>(panel, d =>
		{
			d.m_Title = Label(panel, "Objective Title", "").GetComponent<UILabel>();
			d.m_Discription = Label(panel, "Objective Text", "").GetComponent<UILabel>();
		});
		// These dialogs are built before the InGameMenu so its configure lambda can look up their
		// UIWidgetCollection components.
		GameObject noUses = Make("No Rewinds", root);
		Add<UIWidgetCollection>(noUses);
		Label(noUses, "No Rewinds Text", "No rewinds left");
		GameObject getEnergy = Make("Get Energy", root);
		Add<UIWidgetCollection>(getEnergy);
		Label(getEnergy, "Get Energy Text", "Out of energy");
		// The upgrade icon template sits at the scene root rather than under the HUD, and is
		// registered as a prefab for the menu to copy.
		GameObject template = Make("Upgrade Icon");
		Add<Animation>(template, a => a.playAutomatically = false);
		Add<HUDUpgrade>(template, h => { h.m_Icon = Add<UISprite>(Make("Icon", template)); h.m_Uses = Label(template, "Uses", "").GetComponent<UILabel>(); });
		Resources.Register("Prefabs/Upgrade Icon", template);
		Add<InGameMenu>(root, m =>
		{
			m.m_HUD = hud;
			m.m_LoadingIcon = Make("Loading", root);
			m.m_RestartButton = Action(hud, "Restart");
			// Undo is made with Button, not Action, so it carries UIButtonUndo instead of
			// FBButtonAction.
			m.m_UndoButton = Button(hud, "Undo", "Undo");
			Add<UIButtonUndo>(m.m_UndoButton, u => u.m_NoUsesDialog = noUses.GetComponent<UIWidgetCollection>());
			m.m_EndTurnButton = Action(hud, "End Turn");
			m.m_CompleteLevelButton = Action(hud, "Super Complete");
			Add<HUDUpgradeButton>(m.m_CompleteLevelButton);
			m.m_ExitButton = Action(hud, "Exit");
			m.m_LevelPrepareButton = Action(hud, "Level Prepare");
			m.m_ObjectiveButton = Action(hud, "Objective");
			m.m_NewUpgradeIcon = Make("New Upgrade Badge", hud);
			m.m_WatchAdButton = Make("Watch Ad", hud);
			m.m_UpgradesRoot = Make("Upgrades", hud);
			m.m_UpgradeTemplate = template.GetComponent<HUDUpgrade>();
			// Two tools, for runs and passes, in that order.
			m.m_CommandTool = new[] { Tool(hud, "Runs"), Tool(hud, "Passes") };
			// The result buttons sit under Result Buttons, whose UIExitToMenuOnBack was added
			// above.
			m.m_NextButton = Action(buttons, "Next");
			m.m_ReplayButton = Action(buttons, "Replay");
			m.m_MenuButton = Action(buttons, "Menu");
			m.m_ResultScreen = screen;
			m.m_ObjectiveDisplay = display;
			m.m_GetEnergyDialog = getEnergy.GetComponent<UIWidgetCollection>();
		});
		GameObject after = Make("Command Done", hud);
		Add<Animation>(after, a => a.playAutomatically = false);
		// The end-of-record panel tracks run commands only, with before and after count labels.
		Add<CommandToolEndRecord>(after, c => { c.m_CommandType = Command.BaseType.Run; c.m_Icon = Add<UISprite>(after); c.m_CountLabel = Label(after, "Runs Before", "").GetComponent<UILabel>(); c.m_CountLabelAfter = Label(after, "Runs After", "").GetComponent<UILabel>(); });
		return root;
	}

	/// <summary>
	/// A Button captioned with its own name that also carries FBButtonAction.
	/// </summary>
	static GameObject Action(GameObject parent, string name)
	{
		GameObject b = Button(parent, name, name);
		Add<FBButtonAction>(b);
		return b;
	}

	/// <summary>
	/// Returns the label rather than the object so it can go straight into the result screen's
	/// credit array.
	/// </summary>
	static UILabel Credit(GameObject parent, string name, FBGameManager.CreditType type)
	{
		GameObject go = Label(parent, name, "");
		Add<UICredit>(go, c => c.m_CreditType = type);
		return go.GetComponent<UILabel>();
	}

	/// <summary>
	/// Makes count child sprites named "&lt;name&gt; &lt;i&gt;" with sprite "Star&lt;i&gt;", then
	/// adds T to the parent and hands it the sprites through set.
	/// </summary>
	static T Icons<T>(GameObject parent, string name, int count, Action<T, UISprite[]> set) where T : Component
	{
		GameObject go = Make(name, parent);
		UISprite[] sprites = new UISprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = Add<UISprite>(Make(name + " " + i, go), s => s.spriteName = "Star" + i);
		return Add<T>(go, icon => set(icon, sprites));
	}

	/// <summary>
	/// Every area stat gets a count label, a max sprite and an audio source.
	/// </summary>
	static T AreaStat<T>(GameObject parent, string name) where T : UIAreaStat
	{
		GameObject go = Make(name, parent);
		Add<AudioSource>(go);
		return Add<T>(go, s => { s.m_UICount = Label(go, name + " Count", "").GetComponent<UILabel>(); s.m_UIMax = Add<UISprite>(Make(name + " Max", go)); });
	}

	// A HUD tool showing the uses left of one command type.
	static GameObject Tool(GameObject parent, string name)
	{
		GameObject go = Make(name + " Tool", parent);
		Add<Animation>(go, a => a.playAutomatically = false);
		Add<CommandTool>(go, t =>
		{
			t.m_CountLabel = Label(go, name, "").GetComponent<UILabel>();
			t.m_Icon = Add<UISprite>(Make(name + " Icon", go));
			t.m_ExpireFX = Add<UISprite>(Make(name + " Expire", go));
		});
		return go;
	}

	// The first level's tutorial: two pages, a click moves on.
	static void Tutorial(GameObject ui)
	{
		GameObject go = Make("Tutorial", ui);
		Add<BoxCollider>(go);
		// Each step is a label object; the collider on the tutorial object lets it take clicks.
		Add<TutorialSequence>(go, t => t.m_Steps = new[] { Label(go, "Tutorial 1", "Hold a player and drag to run"), Label(go, "Tutorial 2", "Hold the goal to shoot") });
	}

	/// <summary>
	/// Returns the GameObject, so callers that need the UILabel call GetComponent.
	/// </summary>
	static GameObject Label(GameObject parent, string name, string text)
	{
		GameObject go = Make(name, parent);
		Add<UILabel>(go, l => l.text = text);
		return go;
	}
}
