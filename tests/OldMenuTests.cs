// Jobs E1-E3: the older menus (MainMenu's tree and name prompt, the FBMenu demo menu, the area and level intros).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OldMenuTests
{
	[Fact]
	public void OlderMenuShowsLevelsByAreaUnlocksThemAndLoadsOne()
	{
		using (TestHost game = new TestHost())
		{
			string output = game.RunProcess("MainMenu", "click ButtonPlay", "click ButtonPark", "look", "click Button2",
				"click ButtonUnlock", "look", "click Back", "click Back", "click ButtonSettings", "look",
				"click Back", "click ButtonPlay", "click ButtonPark", "click Button2", "look");
			// Each look prints a block that starts with "Scene: ", so splitting on that text and
			// skipping what comes before the first look leaves one entry per look, in order.
			string[] looks = output.Split("Scene: ").Skip(1).ToArray();
			Assert.Contains("Buttons: Back, Button1, ButtonUnlock", looks[0]);
			// Button2 is not on the Park page until the unlock, so the first click on it only
			// reports that nothing matched.
			Assert.Contains("Nothing to click: Button2", output);
			Assert.Contains("Buttons: Back, Button1, Button2, Button3, ButtonUnlock", looks[1]);
			Assert.Contains("Label Label: Vibration", looks[2]);
			// The newline right after Back shows that the settings page lists no button besides
			// Back.
			Assert.Contains("Buttons: Back" + System.Environment.NewLine, looks[2]);
			// The unlock outlasts two Backs and a visit to settings, so Button2 now loads the
			// second park level.
			Assert.StartsWith("Park2", looks[3]);
		}
	}

	[Fact]
	public void DemoMenuShowsTheDisclaimerThenTheLevelGridAndTheVibrationToggle()
	{
		using (TestHost game = new TestHost())
		{
			// The disclaimer takes two clicks to clear. The vibration button's name carries its
			// state, so clicking the (on) button should leave a button named (off).
			string output = game.RunProcess("FBMenu", "look", "click Disclaimer", "click Disclaimer", "click ButtonPlay",
				"click ButtonPark", "click Button2", "click Back", "click Back", "click ButtonSettings",
				"click ButtonVibration (on)", "look", "click Back", "click ButtonPlay", "click ButtonPark", "click Button1", "look");
			string[] looks = output.Split("Scene: ").Skip(1).ToArray();
			Assert.Contains("Kickabout Football demo", looks[0]);
			Assert.Contains("Nothing to click: Button2", output);
			Assert.Contains("Buttons: Back, ButtonVibration (off)", looks[1]);
			Assert.StartsWith("Park1", looks[2]);
		}
	}

	[Fact]
	public void NamePromptKeepsTheNameAndTheGameGoesOn()
	{
		using (TestHost game = new TestHost())
		{
			string first = game.RunProcess("MainMenu", "click StartNewGame", "type Ann", "click OK", "look");
			Assert.Contains("Scene: Park1", first);
			// ContinueGame lands on Park1, the level the new game started.
			game.Run("MainMenu", "click ContinueGame");
			Assert.Equal("Park1", Application.loadedLevelName);
			// This run starts from what the first run saved, so the menu greets the stored name
			// while the new user's name is typed afresh.
			string second = game.RunProcess("MainMenu", "look", "click CreateNewUser", "type Bob", "look");
			Assert.Contains("GUI Label: Welcome back, Ann!", second);
			Assert.Contains("GUI TextField: Bob", second);
		}
	}

	[Fact]
	public void AreaIntroCardFlipsWaitsForAKeyThenTheNextLevelLoads()
	{
		using (TestHost game = new TestHost())
		{
			game.Run("AreaIntro", "wait 1.5");
			// The last level is forced to Park1 after the intro has started, so the intro moves on
			// to Park2.
			FBGameManager.instance.ForceLastLevel("Park1");
			UITexture card = GameObject.Find("Card").GetComponent<UITexture>();
			Assert.Equal("Park Back", card.material.mainTexture.name);
			// Three more seconds leave the card up: the area intro waits for a key rather than
			// timing out.
			game.Do("wait 3");
			Assert.True(card.gameObject.active);
			game.Do("key Space", "wait 3");
			Assert.Equal("Park2", Application.loadedLevelName);

			game.Run("LevelIntro");
			FBGameManager.instance.ForceLastLevel("Park1");
			// The level intro needs no key. It is still up after 2.5 seconds and has loaded the
			// next level one second later.
			game.Do("wait 2.5");
			Assert.Equal("LevelIntro", Application.loadedLevelName);
			game.Do("wait 1");
			Assert.Equal("Park2", Application.loadedLevelName);
		}
	}

	[Fact]
	public void LevelIntroCardsShowTheirPagesAndWaitForAKey()
	{
		using (TestHost game = new TestHost())
		{
			// Each Space press turns one page. After the second press the message label is gone
			// and the objective text shows instead.
			string[] looks = game.RunProcess("MenuIntro", "wait 2", "look", "key Space", "wait 2", "look", "key Space", "wait 2", "look")
				.Split("Scene: ").Skip(1).ToArray();
			Assert.Contains("Label Message: Welcome to the park!", looks[0]);
			Assert.Contains("Label Message: Drag a player to run", looks[1]);
			Assert.DoesNotContain("Label Message", looks[2]);
			Assert.Contains("Label Objective Text", looks[2]);
			// The command intro needs about four seconds before its message is up, and a single
			// Space press reaches the objective.
			looks = game.RunProcess("CommandIntro", "wait 4", "look", "key Space", "wait 2", "look").Split("Scene: ").Skip(1).ToArray();
			Assert.Contains("Label Message: New move: the pass", looks[0]);
			Assert.Contains("Label Objective Text", looks[1]);
		}
	}

	// Level progress: the next level unlocks once, a rewarded one stays rewarded, a level that does not exist only warns.
	[Fact]
	public void LevelsAndGameManagerUnlockTheNextLevelAndKeepRewards()
	{
		using (TestHost game = new TestHost())
		{
			game.Run("MainMenu");
			Levels levels = new Levels();
			// Three scenes, all in area Park, serve as levels, and the third starts out already
			// rewarded.
			foreach (string scene in new[] { "FBMenu", "AreaIntro", "LevelIntro" })
				levels.list.Add(new Levels.Scene("Park", scene, scene));
			levels.list[2].progress = Levels.Progress.Rewarded;
			levels.Load(levels.list[0]);
			// Completing the first level unlocks the second but leaves the first as it was.
			// Completing the second leaves the rewarded third still Rewarded.
			levels.Completed();
			// Load with a number counts from zero: 1 loads AreaIntro, while 3 is past the end of
			// the three-entry list.
			levels.Load(1);
			levels.Completed();
			Assert.Equal(new[] { Levels.Progress.Locked, Levels.Progress.Unlocked, Levels.Progress.Rewarded }, levels.list.Select(l => l.progress));
			levels.Load(3);
			levels.Load(new Levels.Scene("Park", "Nowhere", "?"));
			// Neither the index past the end nor the unknown scene changes the loaded level.
			Assert.Equal("AreaIntro", Application.loadedLevelName);

			GameManager manager = GameManager.instance;
			manager.levels = new List<GameManager.Level> { new GameManager.Level("Park", "FBMenu", "1"), new GameManager.Level("Park", "LevelIntro", "2") };
			// GameManager keeps its own list. An objective awarded before LevelCompleted makes the
			// played level Rewarded and unlocks the next one.
			manager.LoadLevel(manager.levels[0]);
			Reward objective = new GameObject("Objective").AddComponent<Reward>();
			objective.Award();
			manager.LevelCompleted();
			// With two levels, 2 is past the end, so FBMenu stays loaded.
			manager.LoadLevel(2);
			Assert.Equal("FBMenu", Application.loadedLevelName);
			Assert.Equal(new[] { GameManager.LevelProgress.Rewarded, GameManager.LevelProgress.Unlocked }, manager.levels.Select(l => l.progress));
			Assert.Same(objective, manager.currentReward);
			// Do with no actions returns the output so far. The three warnings come from
			// levels.Load(3), the Nowhere scene and manager.LoadLevel(2), and the expected text is
			// matched exactly as it is logged.
			string output = game.Do();
			Assert.Equal(3, output.Split("Warning: Attemting to load a level that does not exist.").Length - 1);
			// An empty name still leads to MainMenu, which becomes current only after a frame has
			// run.
			manager.LoadMenu("");
			Engine.Frame();
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	}

	// The demo menu's XML tree: ids in element order, and reopening the menu returns to the last page.
	[Fact]
	public void DemoMenuTreeComesFromItsXmlAndReopensOnTheLastPage()
	{
		using (TestHost game = new TestHost())
		{
			// Resetting the stored page first makes the menu open on its first page; the test
			// expects it to hold 3 by the end.
			FBGameManager.instance.menuStateID = 0;
			game.Run("FBMenu", "click Disclaimer", "click Disclaimer");
			// State ids 1 to 6 follow the order of the elements in the menu's XML.
			string[] labels = Enumerable.Range(1, 6).Select(id => ((FBMenuState)FBMenuState.stateMachine.GetState(id)).label).ToArray();
			Assert.Equal(new[] { "Main", "Play", "Park", "Club", "Settings", "Drawings" }, labels);
			Assert.IsType<FBMenuStateLevel>(FBMenuState.stateMachine.GetState(3));
			Assert.Equal(new[] { "Audio", "Vibration", "Reset Game", "Credits" }, ((FBMenuStateSettings)FBMenuState.stateMachine.GetState(5)).settings);
			// The Drawings state exists, but the main page shows no button for it.
			Assert.DoesNotContain("ButtonDrawings", game.host.Look());
			game.Do("click ButtonPlay", "click ButtonPark");
			// Reloading the scene reopens the menu on the Park page it was left on, whose stored
			// id is 3.
			Application.LoadLevel("FBMenu");
			Engine.Frame();
			Assert.Contains("Buttons: Back, Button1", game.host.Look());
			Assert.Equal(3, FBGameManager.instance.menuStateID);
		}
	}

	// With no levels yet, LevelMenu reads them from its text: AREA lines, "Scene:Label" lines, spaces dropped.
	[Fact]
	public void LevelMenuFillsAnEmptyLevelListFromItsText()
	{
		using (TestHost game = new TestHost())
		{
			// The level list is shared game state, so it is swapped for an empty one here and put
			// back in finally, even when an assertion fails.
			IList<FBGameManager.Level> kept = FBGameManager.instance.levels;
			FBGameManager.instance.levels = new List<FBGameManager.Level>();
			try
			{
				game.Run("FBMenu");
				IList<FBGameManager.Level> levels = FBGameManager.instance.levels;
				Assert.Equal(new[] { "Park/Park1/1", "Park/Park2/2", "Park/Park3/3", "Club/Pitch1/1" }, levels.Select(l => l.area + "/" + l.sceneName + "/" + l.displayName));
				Assert.Equal(FBGameManager.LevelProgress.Unlocked, levels[0].progress);
			}
			finally
			{
				FBGameManager.instance.levels = kept;
			}
		}
	}

	// The older menu's level list: comments, AREA lines in any case, "Default" before any area, the label defaults to the scene.
	[Fact]
	public void LevelSceneMapperReadsAreasAndLabels()
	{
		// The comment and the blank line are skipped. Intro comes before any area line, so it goes
		// to Default. The lowercase area: line still starts Park. Park1's label is First, with the
		// extra :x ignored. Park2 has no label and reuses its scene name.
		IList<Levels.Scene> levels = LevelSceneMapper.ParseLevelNames(new List<string> { "# list", "Intro", "   ", "area:Park", "Park1:First:x", "Park2" });
		Assert.Equal(new[] { "Default/Intro/Intro", "Park/Park1/First", "Park/Park2/Park2" }, levels.Select(l => l.area + "/" + l.sceneName + "/" + l.displayName));
	}

	// A second game manager only logs an error; dropped and finalized, it leaves the first one current.
	[Fact]
	public void ADroppedSecondGameManagerLeavesTheFirstCurrent()
	{
		using (TestHost game = new TestHost())
		{
			GameManager manager = GameManager.instance;
			// Creating the second manager inside a lambda leaves no local in this method holding
			// it, so the collection below can reclaim it.
			new System.Action(() => new GameManager())();
			System.GC.Collect();
			// Waiting for pending finalizers makes the second manager's finalizer run before the
			// current instance is checked.
			System.GC.WaitForPendingFinalizers();
			Assert.Same(manager, GameManager.instance);
		}
	}
}
