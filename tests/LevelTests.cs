// Jobs C1-C12: playing a level (the level scenes built from Levels_json), and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// Past the intro card and the objective panel, to the first turn. The screen points below are the level's, at its start.
	static readonly string[] ToFirstTurn = { "wait 3", "click Objective Panel", "wait 0.5" };
	// The striker shoots from where he stands: a press on the goal, then (in the shoot camera's view) the aim, above
	// the finger, at the far top corner, past the keeper.
	static readonly string[] CornerShot = { "press 838 333", "wait 0.4", "drag 639 274", "wait 0.5", "release" };
	static readonly string[] CentreShot = { "press 838 333", "wait 0.4", "drag 564 250", "wait 0.5", "release" };
	// The winger runs up the wing, the striker passes to where he will be, and (next turn) the winger shoots.
	static readonly string[] WingerRun = { "press 367 393", "drag 538 351", "wait 0.3", "release" };
	static readonly string[] PassToWinger = { "press 500 200", "drag 538 351", "wait 0.3", "release" };
	static readonly string[] WingerShot = { "wait 4", "press 747 333", "wait 0.4", "drag 646 259", "wait 0.5", "release" };

	static string[] Plan(params string[][] parts)
	{
		return parts.SelectMany(p => p).ToArray();
	}

	// A new game manager, made from the save folder at the next start, as a later start of the game would (a test
	// starts with none). Earlier ones are finalized first: a manager's finalizer clears the current one.
	static void NewGame()
	{
		typeof(FBGameManager).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		GC.Collect();
		GC.WaitForPendingFinalizers();
	}

	// A new start of the game in this process, with the upgrades given (as "A-B" names) owned, or as saved when null.
	static string Play(TestHost game, string scene, string owned, params string[] actions)
	{
		if (owned != null)
			Own(owned);
		NewGame();
		return game.Run(scene, ToFirstTurn.Concat(actions).ToArray());
	}

	// Saved before the game starts: the upgrades owned, with the uses given (the default uses when none). The save has
	// credit: a save without it is a first start, which writes the (empty) upgrade list over the one saved.
	static void Own(string owned, int uses = -1, int energy = -1)
	{
		Engine.Reset();
		PlayerPrefs.SetInt("Player-Credit", PlayerPrefs.GetInt("Player-Credit"));
		PlayerPrefs.SetInt("Player-Fame", PlayerPrefs.GetInt("Player-Fame", 100));
		PlayerPrefs.SetString("Upgrades", owned);
		foreach (string type in owned.Split('-', StringSplitOptions.RemoveEmptyEntries))
			if (uses >= 0)
				PlayerPrefs.SetInt("Upgrade." + type + ".uses", uses);
		if (energy >= 0)
		{
			PlayerPrefs.SetInt("Energy", energy);
			PlayerPrefs.SetString("EnergyTimeStamp", DateTime.UtcNow.ToString());
		}
		PlayerPrefs.Save();
	}

	static string Run(TestHost game, string scene, params string[] actions)
	{
		return game.RunProcess(scene, ToFirstTurn.Concat(actions).ToArray());
	}

	// A new process that starts at the menu, as the game does, and plays the level from its button.
	static string FromMenu(TestHost game, string level, params string[] actions)
	{
		return game.RunProcess("MainMenu2", new[] { "wait 0.2", "click Play", "click " + level, "wait 1" }.Concat(ToFirstTurn).Concat(actions).ToArray());
	}

	static string[] Labels(string output, string name)
	{
		return Regex.Matches(output, "^Label " + name + ": (.*?)\r?$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
	}

	static Vector3 At(string name)
	{
		return GameObject.Find(name).transform.position;
	}

	[Fact]
	public void C1_LevelGoesThroughItsPhasesToTheResult()
	{
		using (TestHost game = new TestHost())
		{
			List<GameFlow.State> states = new List<GameFlow.State>();
			game.Run("Park1");
			FBGameManager.instance.events.onGameFlowStateChange += a => states.Add((GameFlow.State)a.integer);
			FBGameManager m = FBGameManager.instance;
			string output = game.Do(Plan(new[] { "wait 2.2", "look", "wait 0.8", "click Objective Panel", "wait 0.5" }, CornerShot, new[] { "wait 3", "look", "wait 8", "look" }));
			Assert.Same(m, FBGameManager.instance);
			Assert.Equal(new[] { GameFlow.State.Intro, GameFlow.State.CostumeCamera, GameFlow.State.Reward, GameFlow.State.Record,
				GameFlow.State.RecordToPlay, GameFlow.State.Play, GameFlow.State.LevelEnd, GameFlow.State.Result }, states);
			Assert.Contains("Label Card No: 3/3", output);
			Assert.Contains("Label Result Text: GOAL!", output);
			Assert.Matches("Buttons: .*Next, Replay, Menu", output);
		}
	}

	[Fact]
	public void C1_TwoLevelsStartedFromTheirButtonsInOneRunEachRecordAndJudgeTheirOwnPlay()
	{
		using (TestHost game = new TestHost())
		{
			// Park 1's objective (a shot over half accuracy) is met; Park 2's (a goal through the hot spot) is not.
			string output = FromMenu(game, "Park1", Plan(CornerShot, new[] { "wait 10", "click Menu", "wait 1", "click Park2", "wait 1" },
				ToFirstTurn, WingerRun, CornerShot, new[] { "wait 12" }));
			Assert.Contains("Level Result {Level=Park1, Goal=2, Objective=true", output);
			Assert.Contains("Command Recorded {Command=CommandRun, Level=Park2}", output);
			Assert.Contains("Level Result {Level=Park2, Goal=2, Objective=false", output);
		}
	}

	[Fact]
	public void C1_TheLastLevelEndsWithItsMovieThenTheCredits()
	{
		using (TestHost game = new TestHost())
		{
			string output = FromMenu(game, "Emerald1", Plan(CornerShot, new[] { "wait 12", "look" }));
			Assert.Contains("Movie Ending.mp4", output);
			Assert.Contains("Scene: MainMenu2", output);
			Assert.Contains("Pages: Info - Credits", output);
		}
	}

	[Fact]
	public void C2_PlayerPlansRunsAndAPassWithinTheTurnsLimits()
	{
		using (TestHost game = new TestHost())
		{
			// A run let go at once is too short and cancelled; a second try at the moved winger, and a run once none are
			// left, record nothing.
			string output = Run(game, "Park1", Plan(new[] { "press 367 393", "release", "look" }, WingerRun, new[] { "look" },
				new[] { "press 367 393", "drag 400 329", "wait 0.3", "release" }, PassToWinger, new[] { "look", "wait 4" },
				new[] { "press 202 309", "drag 400 245", "wait 0.3", "release", "look" }));
			Assert.Contains("Command Cancelled {Command=CommandRun", output);
			Assert.Equal(new[] { "CommandRun", "CommandPass" },
				Regex.Matches(output, @"Command Recorded \{Command=(\w+)").Select(m => m.Groups[1].Value));
			Assert.Equal(new[] { "1", "0" }, Labels(output, "Runs"));
			Assert.Equal(new[] { "1", "1", "0" }, Labels(output, "Passes"));
		}
	}

	// With Dribble owned, a run past the defender is a flick run; its meter decides the defender's tackle: released at the
	// meter's top (0.5 s) the run keeps the ball, released half way up (0.25 s) it is tackled.
	[Theory]
	[InlineData("0.5", false)]
	[InlineData("0.25", true)]
	public void C3_AWellTimedFlickRunPastTheDefenderKeepsTheBall(string hold, bool tackled)
	{
		using (TestHost game = new TestHost())
		{
			Own("FlickRun");
			string output = Run(game, "Park1", "press 290 309", "drag 564 245", "wait " + hold, "release", "wait 3", "look");
			Assert.Contains("Command Recorded {Command=CommandFlickRun", output);
			Assert.Equal(tackled, output.Contains("Label Result Text: Oh no! Tackled!"));
		}
	}

	[Fact]
	public void C4_TheDefenderShowsItsTackleAndTakesTheBallInItsTurn()
	{
		using (TestHost game = new TestHost())
		{
			Play(game, "Park1", "", "press 290 309", "drag 484 245", "wait 0.3");
			GridMove[] tackles = GameObject.Find("Defender").GetComponentsInChildren<GridMove>().Where(m => m.m_Type == GridMove.Type.Tackle).ToArray();
			Assert.All(tackles, m => Assert.True(m.renderer.enabled));
			Assert.Single(tackles, m => m.renderer.material.color.r == 1 && m.renderer.material.color.g == 0);
			string output = game.Do("release", "wait 3", "look");
			Assert.Contains("Label Result Text: Oh no! Tackled!", output);
			Assert.Contains("Level Failed {Level=Park1}", output);
		}
	}

	[Fact]
	public void C4_ATackleOnALooseBallThatNoPlayerHeldLastOnlyWarns()
	{
		using (TestHost game = new TestHost())
		{
			// The Hardman takes the ball off the striker and loses it; the defender's tackle then finds nobody to tackle.
			Play(game, "Park1", "");
			Character hardman = GameObject.Find("Hardman").GetComponent<Character>();
			hardman.Tackle(Ball.instance.GetAttachedCharacter());
			hardman.DetachBall();
			GameObject.Find("Defender").GetComponent<Character>().SetState(Character.AnimStateID.Tackle);
			Assert.Contains("Trying to tackle someone that doesn't have the ball!", game.Do("wait 0.5"));
		}
	}

	[Theory]
	[InlineData("Park1", "Hardman")]
	[InlineData("Park2", "Journeyman")]
	[InlineData("Park3", "Elegant")]
	[InlineData("Park4", "Wingback")]
	public void C5_TheFreeDefenderMovesInTheOpponentsTurn(string scene, string defender)
	{
		using (TestHost game = new TestHost())
		{
			Play(game, scene, "", Plan(WingerRun, PassToWinger));
			Vector3 start = At(defender);
			game.Do("wait 4");
			Assert.True(Vector3.Distance(start, At(defender)) > 1);
		}
	}

	[Fact]
	public void C5_TheFreeDefenderTacklesACarrierInItsSight()
	{
		using (TestHost game = new TestHost())
		{
			// The grid defender's tackle fails (No Skill): the striker runs on towards the Hardman, who takes the ball off him.
			Play(game, "Park1", "NoSkill", "press 290 309", "drag 520 160", "wait 0.3", "release", "wait 2", "press 838 333", "wait 0.4",
				"drag 639 274", "wait 0.5", "release");
			Character holder = Ball.instance.GetAttachedCharacter();
			for (int i = 0; i < 60 && holder && holder.name == "Striker"; i++)
			{
				game.Do("wait 0.1");
				holder = Ball.instance.GetAttachedCharacter();
			}
			Assert.Equal("Hardman", holder ? holder.name : null);
		}
	}

	[Fact]
	public void C5_TwoCoverPositionsAtTheSameDistanceLeaveTheDefenderOneToTake()
	{
		using (TestHost game = new TestHost())
		{
			// The winger stands on the striker's spot, so the Hardman's two cover positions are the same.
			Play(game, "Park1", "");
			GameObject.Find("Winger").transform.position = At("Striker");
			Hardman hardman = GameObject.Find("Hardman").GetComponent<Hardman>();
			Vector3 start = hardman.position;
			hardman.AIUpdateNoBall(Ball.instance);
			Assert.NotEqual(start, hardman.position);
		}
	}

	[Fact]
	public void C6_PlayBackScoresOnePlanAndMissesAnother()
	{
		using (TestHost game = new TestHost())
		{
			string scored = Run(game, "Park1", Plan(WingerRun, PassToWinger, WingerShot, new[] { "wait 6", "look" }));
			Assert.Contains("Label Result Text: GOAL!", scored);
			string saved = Run(game, "Park1", Plan(CentreShot, new[] { "wait 3", "look" }));
			Assert.Contains("Label Result Text: Oh no! Intercepted!", saved);
		}
	}

	[Fact]
	public void C6_CharactersWithoutAnimationsRunWhereTheyAreSent()
	{
		using (TestHost game = new TestHost())
		{
			// A free defender heads for its cover position; a player plays a run.
			Play(game, "Park1", "");
			Hardman loner = new GameObject("Loner").AddComponent<Hardman>();
			loner.AIUpdateNoBall(Ball.instance);
			Player runner = new GameObject("Runner").AddComponent<Player>();
			runner.AddCommand(CommandRun.RunBetween(runner, new Vector3(4, 0, 0), 1f));
			runner.StartPlaying();
			game.Do("wait 0.5");
			Assert.NotEqual(Vector3.zero, loner.position);
			Assert.NotEqual(Vector3.zero, runner.position);
		}
	}

	[Fact]
	public void C7_EndTurnObjectivePanelAndLevelPrepare()
	{
		using (TestHost game = new TestHost())
		{
			string output = FromMenu(game, "Area51_1", "click End Turn", "wait 3", "look", "click Objective", "look", "click Objective Panel",
				"click Level Prepare", "wait 1", "look");
			Assert.Equal(new[] { "2", "2" }, Labels(output, "Runs").Take(2));
			Assert.Contains("Label Objective Text: Play a one-two and score", output);
			Assert.Contains("Pages: Level Prepare", output);
			string exit = Run(game, "Park1", "click Exit", "wait 1", "look");
			Assert.Contains("Scene: MainMenu2", exit);
		}
	}

	[Fact]
	public void C8_RewindAndSuperCompleteBoughtInLevelPrepareUndoAMoveAndScore()
	{
		using (TestHost game = new TestHost())
		{
			Engine.Reset();
			PlayerPrefs.SetInt("Player-Credit", 700);
			PlayerPrefs.Save();
			string output = game.RunProcess("MainMenu2", Plan(new[] { "wait 1", "click Play", "click Prepare", "click Rewind", "click Buy",
				"click Super Complete", "click Buy", "wait 3", "click Kick Off", "wait 1" }, ToFirstTurn, WingerRun,
				new[] { "look", "wait 1", "click Undo", "wait 1", "look", "click Super Complete", "wait 8", "look" }));
			Assert.Equal(new[] { "0", "1" }, Labels(output, "Runs"));
			Assert.Contains("Label Goal Coins: +200", output);
			Own("UndoMove", 1);
			Assert.Contains("Label No Rewinds Text: No rewinds left", Run(game, "Park1", Plan(WingerRun, new[] { "wait 1", "click Undo", "wait 1" }, WingerRun, new[] { "wait 1", "click Undo", "look" })));
		}
	}

	[Fact]
	public void C9_UpgradeIconsAreSpentComeBackAfterAnUndoAndExpire()
	{
		using (TestHost game = new TestHost())
		{
			Play(game, "Park1", "EnergyDrink-UndoMove", "click Tutorial", "click Tutorial");
			Func<string> uses = () => GameObject.Find("Upgrade Icon(Clone)").GetComponentInChildren<UILabel>().text;
			Assert.Equal("1", uses());
			game.Do("press 367 393", "drag 720 351", "wait 0.3", "release", "wait 1");
			Assert.Equal("0", uses());
			game.Do("click Undo", "wait 1");
			Assert.Equal("1", uses());
			Assert.True(FBGameManager.instance.HasTutorialShown("Tutorial"));
			Own("EnergyDrink", 0);
			Play(game, "Park1", null, "wait 1");
			Assert.Null(GameObject.Find("Upgrade Icon(Clone)"));
			Assert.Null(GameObject.Find("Tutorial"));
		}
	}

	[Fact]
	public void C9_AnUpgradeUsedUpActsNoMoreOnReplayOrAtTheNextLevel()
	{
		foreach (string then in new[] { "Replay", "Next" })
		{
			using (TestHost game = new TestHost())
			{
				Own("PowerBoots", 1);
				string output = Play(game, "Park1", null, Plan(CornerShot, new[] { "wait 10", "click " + then, "wait 3" }, ToFirstTurn, CornerShot, new[] { "wait 1" }));
				Assert.Single(Regex.Matches(output, @"Upgrade Used \{Upgrade=ChillDrink"));
				Assert.False(UpgradeFactory.HasUpgrade(UpgradeFactory.UpgradeType.PowerBoots));
			}
		}
	}

	[Fact]
	public void C10_DefeatGoalieLetsTheCentreShotIn()
	{
		using (TestHost game = new TestHost())
		{
			Own("DefeatGoalie");
			string output = Run(game, "Park1", Plan(CentreShot, new[] { "wait 3", "look" }));
			Assert.Contains("Label Result Text: GOAL!", output);
		}
	}

	[Theory]
	[InlineData("EnergyDrink", "press 367 393,drag 720 351", "2")]
	[InlineData("ProKit", "press 500 200,drag 559 329", "2.4")]
	[InlineData("PowerBoots", "press 838 333", "10")]
	[InlineData("EasyGoal", "", "2")]
	[InlineData("DefeatGoalie", "", "-1")]
	[InlineData("NoSkill", "press 290 309,drag 484 245", "False")]
	public void C10_UpgradeEffectsApply(string owned, string move, string expected)
	{
		using (TestHost game = new TestHost())
		{
			// Runs go 25 % and passes 20 % further, the shot's meter slows (its distances double), the keeper changes
			// its open side half as often or always dives the wrong way, and the defender's tackle fails.
			Play(game, "Park1", owned, move.Split(',', StringSplitOptions.RemoveEmptyEntries).Append("wait 0.3").ToArray());
			Command command = Recorder.instance.selectedCommand;
			object actual = owned switch
			{
				"EnergyDrink" or "ProKit" => ((CommandTarget)command).additionalDistance,
				"PowerBoots" => ((CommandShoot)command).accuracyMinDist,
				"NoSkill" => ((CommandTakeBall)GridAI.GetCommand(GameObject.Find("Defender").GetComponent<GridOpponent>(),
					Character.players.Cast<Player>().ToList(), 1.5f, false, null)).succeed,
				_ => GameObject.Find("Keeper").GetComponent<Goalkeeper>().m_ChangeDirectionEvery,
			};
			Assert.Equal(expected, Convert.ToString(actual, System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	[Fact]
	public void C11_TheObjectiveIsAwardedOnceForFame()
	{
		using (TestHost game = new TestHost())
		{
			string first = Run(game, "Park1", Plan(CornerShot, new[] { "wait 10", "look" }));
			Assert.Contains("Objective=true", first);
			Assert.Contains("Label Bonus Fame: +10", first);
			Assert.Contains("Label Fame: 110", first);
			string again = Run(game, "Park1", Plan(CornerShot, new[] { "wait 10", "look" }));
			Assert.DoesNotContain("Bonus Fame", again);
			Assert.Contains("Label Fame: 110", again);
		}
	}

	[Fact]
	public void C12_ResultPaysByTierUnlocksTheNextLevelAndMovesOn()
	{
		using (TestHost game = new TestHost())
		{
			string[] weakShot = { "press 838 333", "wait 0.4", "drag 639 274", "wait 0.3", "release" };
			string first = Run(game, "Park1", Plan(weakShot, new[] { "wait 10", "look", "click Next", "wait 1", "look" }));
			Assert.Contains("Label Goal Coins: +50", first);
			Assert.Contains("Scene: Park2", first);
			string better = Run(game, "Park1", Plan(CornerShot, new[] { "wait 10", "look", "click Replay", "wait 1" }));
			Assert.Contains("Label Goal Coins: +50", better);
			Assert.Contains("Label Coins: 100", better);
			Assert.Equal(2, Regex.Matches(better, @"Level Played \{Level=Park1\}").Count);
			Own("", -1, 0);
			string tired = Run(game, "Park1", Plan(CornerShot, new[] { "wait 10", "click Replay", "look", "click Menu", "wait 1", "look" }));
			Assert.Contains("Label Get Energy Text: Out of energy", tired);
			Assert.Contains("Scene: MainMenu2", tired);
		}
	}

	[Fact]
	public void C1_PlayPhaseShotSlowsTimeForTheShooter()
	{
		using (TestHost game = new TestHost())
		{
			List<GameFlow.State> states = new List<GameFlow.State>();
			Play(game, "Park1", "");
			// No setting of the game switches this mode on; the code offers it.
			FBGameManager.instance.shootInPlayPhase = true;
			FBGameManager.instance.events.onGameFlowStateChange += a => states.Add((GameFlow.State)a.integer);
			string output = game.Do("press 838 333", "release", "wait 1.5", "press 564 250", "wait 2", "release", "wait 3", "look");
			Assert.Equal(new[] { GameFlow.State.RecordToPlay, GameFlow.State.Play, GameFlow.State.PlayToShoot, GameFlow.State.Shoot,
				GameFlow.State.LevelEnd }, states);
			Assert.Contains("Label Result Text: GOAL!", output);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void AReloadLeavesNoHandlerOfTheEarlierSceneOnTheGameEvents()
	{
		using (TestHost game = new TestHost())
		{
			// Area 51's objective follows runs from the play phase on; the saved shot fails the level, which reloads.
			string output = Play(game, "Area51_1", "", Plan(CentreShot, new[] { "wait 6" }));
			Assert.Equal(2, Regex.Matches(output, @"Level Played \{Level=Area51_1\}").Count);
			foreach (string name in new[] { "onRunMade", "onTackleFail", "onBallTriggerEnter" })
			{
				Delegate handlers = (Delegate)typeof(GameEvents).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(FBGameManager.instance.events);
				Assert.All(handlers?.GetInvocationList() ?? new Delegate[0], h => Assert.True((UnityEngine.Object)h.Target));
			}
		}
	}

	[Theory]
	[InlineData(0f, 0, 0, 0, 0)]
	[InlineData(0.2f, 0, 1, 50, 25)]
	[InlineData(0.5f, 0, 2, 100, 50)]
	[InlineData(0.58f, 1, 2, 200, 100)]
	[InlineData(1f, 1, 3, 400, 200)]
	[InlineData(1f, 4, 3, 1000, 500)]
	public void AccuracyTiersAndTheirCredit(float accuracy, int area, int tier, int credit, int creditNoImprove)
	{
		using (TestHost game = new TestHost())
		{
			Engine.Reset();
			FBGameManager.Level level = new FBGameManager.Level("Test", "Test", "1", area == 0 ? 1 : 11 + 20 * (area - 1));
			Assert.Equal(area, level.areaIndex);
			Assert.Equal(tier, FBGameManager.instance.ShotAccuracyToTier(accuracy));
			Assert.Equal(credit, level.CreditFromTier(tier));
			Assert.Equal(creditNoImprove, level.CreditFromTierNoImprove(tier));
		}
	}

	[Theory]
	[InlineData("press 290 309,drag 484 245", "Defender", typeof(CommandTackle))]
	[InlineData("press 500 200,drag 559 329", "Defender", typeof(CommandIntercept))]
	[InlineData("press 838 333,wait 0.4,drag 564 250", "Keeper", typeof(CommandSave))]
	[InlineData("press 367 393,drag 538 351", "Defender", typeof(CommandRun))]
	public void GridOpponentsReplyToTheMoveBeingPlanned(string move, string opponent, Type reply)
	{
		using (TestHost game = new TestHost())
		{
			Play(game, "Park1", "", move.Split(',').Append("wait 0.3").ToArray());
			List<Player> players = Character.players.Cast<Player>().ToList();
			Command command = GridAI.GetCommand(GameObject.Find(opponent).GetComponent<GridOpponent>(), players, 1.5f, false, null);
			Assert.Equal(reply, command.GetType());
		}
	}

	[Theory]
	[InlineData("Park2", "press 838 333,wait 0.4,drag 639 274,wait 0.5,release", false)]
	[InlineData("Park2", "press 838 333,wait 0.4,drag 459 271,wait 0.5,release", true)]
	[InlineData("Park3", "press 290 309,drag 416 133,wait 0.3,release,wait 4,press 811 333,wait 0.4,drag 486 274,wait 0.5,release", true)]
	[InlineData("Park1", "press 838 333,wait 0.4,drag 639 274,wait 0.3,release", false)]
	public void ObjectivesCompleteOnlyOnTheirOwnCondition(string scene, string plan, bool completed)
	{
		using (TestHost game = new TestHost())
		{
			// Park 2: a goal through the hot spot; Park 3: a shot from the ideal spot; Park 1: a shot over half accuracy.
			string output = Run(game, scene, plan.Split(',').Append("wait 14").ToArray());
			Assert.Contains("Objective=" + completed.ToString().ToLower(), output);
		}
	}

	[Fact]
	public void MovesAreLimitedPerLevelAndEachCountsOnce()
	{
		using (TestHost game = new TestHost())
		{
			Play(game, "Park1", "", Plan(WingerRun, PassToWinger, new[] { "wait 4" }));
			Dictionary<Command.BaseType, int> left = Recorder.instance.commandsAvailable;
			Assert.Equal(new[] { 0, 0, 1 }, new[] { left[Command.BaseType.Run], left[Command.BaseType.Pass], left[Command.BaseType.Shoot] });
			game.Do(WingerShot.Skip(1).Append("wait 0.5").ToArray());
			Assert.Equal(0, left[Command.BaseType.Shoot]);
			// The shot is planned once: its 1.5 s are all the winger has left to play.
			Assert.Equal(1.5f, GameObject.Find("Winger").GetComponent<Player>().TimeLeft(), 1);
		}
	}

	[Fact]
	public void UndoAndAFailedLevelGiveBackTheUpgradeUsesButNotTheRewinds()
	{
		using (TestHost game = new TestHost())
		{
			Func<UpgradeFactory.UpgradeType, int> uses = UpgradeFactory.UsesLeft;
			string[] runBeyond = { "press 367 393", "drag 720 351", "wait 0.3", "release", "wait 1" };
			Play(game, "Area51_1", "EnergyDrink-UndoMove", runBeyond);
			Assert.Equal(0, uses(UpgradeFactory.UpgradeType.EnergyDrink));
			game.Do("click Undo", "wait 1");
			Assert.Equal(new[] { 1, 9, 2 }, new[] { uses(UpgradeFactory.UpgradeType.EnergyDrink), uses(UpgradeFactory.UpgradeType.UndoMove),
				Recorder.instance.commandsAvailable[Command.BaseType.Run] });
			// The winger runs again, the striker runs into the defender's tackle: the level fails and starts again.
			game.Do(Plan(runBeyond, new[] { "press 290 309", "drag 484 245", "wait 0.3", "release", "wait 6" }));
			Assert.Equal(new[] { 1, 9 }, new[] { uses(UpgradeFactory.UpgradeType.EnergyDrink), uses(UpgradeFactory.UpgradeType.UndoMove) });
		}
	}

	[Fact]
	public void C1_ASecondGameFlowLeavesTheLevelToTheFirst()
	{
		using (TestHost game = new TestHost())
		{
			Play(game, "Park1", "");
			GameFlow flow = GameFlow.instance;
			new GameObject("Second GameFlow").AddComponent<GameFlow>();
			Assert.Contains("Label Result Text: GOAL!", game.Do(Plan(CornerShot, new[] { "wait 3", "look" })));
			Assert.Same(flow, GameFlow.instance);
		}
	}

	[Fact]
	public void C11_AnObjectiveHeldBackForAGoalIsNotAwardedBeforeItIsMet()
	{
		using (TestHost game = new TestHost())
		{
			// Park 4's one-two is not played: the goal alone does not meet it.
			Play(game, "Park4", "");
			GameObject.Find("Level Objective").GetComponent<FBReward>().m_DontDoIt = true;
			Assert.Contains("Level Result {Level=Park4, Goal=2, Objective=false", game.Do(Plan(CornerShot, new[] { "wait 10" })));
		}
	}

	[Fact]
	public void C11_OneTwoObjectivesLeftForTheMenuHearNoMoreEvents()
	{
		using (TestHost game = new TestHost())
		{
			// Area 51's objective is a one-two; the other one-two objective is placed beside it.
			Play(game, "Area51_1", "");
			FBReward[] rewards = { GameObject.Find("Level Objective").GetComponent<FBReward>(), (FBReward)new GameObject("One-Two").AddComponent("RewardOneTwoFixed") };
			game.Do(Plan(CornerShot, new[] { "wait 12", "click Menu", "wait 1" }));
			foreach (string name in new[] { "onPassMade", "onRunMade", "onBallAttach", "onBallTriggerEnter", "onGameFlowStateChange" })
			{
				Delegate handlers = (Delegate)typeof(GameEvents).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(FBGameManager.instance.events);
				Assert.DoesNotContain(handlers?.GetInvocationList() ?? new Delegate[0], h => rewards.Contains(h.Target));
			}
		}
	}

	[Fact]
	public void C12_MenuFromTheResultTakesOutAnUpgradeSpentInTheLevel()
	{
		using (TestHost game = new TestHost())
		{
			Own("PowerBoots", 1);
			Play(game, "Park1", null, Plan(CornerShot, new[] { "wait 10", "click Menu", "wait 1" }));
			Assert.False(UpgradeFactory.HasUpgrade(UpgradeFactory.UpgradeType.PowerBoots));
		}
	}

	[Fact]
	public void C12_GoingOnFromTheLastLevelPlaysItAgain()
	{
		using (TestHost game = new TestHost())
		{
			// The level intro goes on to the level after the current one; the last level has none after it.
			game.Run("LevelIntro");
			FBGameManager.instance.ForceLastLevel("Emerald1");
			game.Do("wait 3.5");
			Assert.Equal("Emerald1", Application.loadedLevelName);
		}
	}
}
