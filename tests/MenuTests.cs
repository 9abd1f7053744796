// Jobs A1-A6: the start, the menu pages, the area swiper and level buttons, settings, reset and credits (scene MainMenu2).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives a TestHost: Run and Do act in this process, RunProcess starts a new one, and
/// the text they return holds lines such as "Pages: ..." and "Label Name: value" that the
/// assertions match.
/// </summary>
public class MenuTests
{
	// A start in this process that shows the main page, whether or not the intro already played here.
	static void Start(TestHost game)
	{
		// Setting lastActive to Main first makes the start show the main page rather than the page
		// remembered from an earlier start in this process, which A1 shows a later start would
		// otherwise reopen.
		UIMenuPage.lastActive = "Main";
		game.Run("MainMenu2", "wait 0.2");
	}

	static string[] Pages(string output)
	{
		// Multiline anchors each match to one output line, and the optional \r lets CRLF endings
		// match; empty values are kept, so a look taken during the intro gives "".
		return Regex.Matches(output, "^Pages: (.*?)\r?$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
	}

	// Saved progress of an earlier play: Park 1 won with two stars and its objective, Park 2 open, coins and an upgrade.
	static void SaveProgress()
	{
		Engine.Reset();
		// A progress of 2 shows as Stars2 on the level button, and a non-zero rewardCredit as
		// Reward; Park2 at progress 1 is open but shows Stars0 and NoReward.
		PlayerPrefs.SetInt("Park1-progress", 2);
		PlayerPrefs.SetInt("Park1-goalCreditTier", 2);
		PlayerPrefs.SetInt("Park1-rewardCredit", 10);
		PlayerPrefs.SetInt("Park2-progress", 1);
		PlayerPrefs.SetInt("Player-Credit", 400);
		PlayerPrefs.SetInt("Player-Fame", 110);
		PlayerPrefs.SetString("Upgrades", "UndoMove");
		PlayerPrefs.Save();
	}

	[Fact]
	public void A1_FirstStartPlaysTheIntroThenALaterStartGoesToTheLastOrTheLevelsPage()
	{
		using (TestHost game = new TestHost())
		{
			// The first look comes while the intro movie plays, so no page is shown yet; after 0.2
			// s the second look shows Main.
			string first = game.RunProcess("MainMenu2", "look", "wait 0.2", "look");
			Assert.Contains("Movie Intro.mp4", first);
			Assert.Equal(new[] { "", "Main" }, Pages(first));

			// Back from a level to the page its button names, then to the level's own page.
			Start(game);
			// The movies seen on the way into the level are counted so the last check can prove
			// the way back to the menu plays no further movie.
			int movies = Regex.Matches(game.Do("click Play", "click Area51_1", "wait 1"), "Movie ").Count;
			Assert.Equal("Area51_1", Application.loadedLevelName);
			game.Do("wait 3", "click Objective Panel", "click Level Prepare", "wait 0.2");
			// Single fails unless exactly one page is shown.
			Assert.Equal("Level Prepare", Pages(game.host.Look()).Single());
			Assert.True(GameObject.FindWithTag("Music").audio.isPlaying);
			// The output of the actions and a fresh look are joined so one string holds both the
			// run and the pages after Exit.
			string look = game.Do("click Kick Off", "wait 4", "click Exit", "wait 1") + game.host.Look();
			// Environment.NewLine requires the swiper line to follow the Pages line directly.
			Assert.Contains("Pages: Area Select" + Environment.NewLine + "Swiper Areas: Area51", look);
			Assert.Equal(movies, Regex.Matches(look, "Movie ").Count);
		}
	}

	[Fact]
	public void A2_PagesOpenAndGoBackByButtonAndBackKeyAndALinkOpens()
	{
		using (TestHost game = new TestHost())
		{
			string output = game.RunProcess("MainMenu2", "wait 0.2", "key Escape", "look", "click Options", "look", "click Back", "look",
				"click Play", "look", "key Escape", "look", "click Website");
			// Five looks give five entries: Escape on Main stays on Main, Back from Settings and
			// Escape from Area Select both return to Main.
			Assert.Equal(new[] { "Main", "Settings", "Main", "Area Select", "Main" }, Pages(output));
			Assert.Contains("OpenURL: http://www.example.com/soccer-moves", output);
			Assert.Contains("Label Debug: PARK 1", output);
		}
	}

	[Fact]
	public void A2_AfterALevelBackReachesMainAndTheBackKeyLeavesTheResult()
	{
		using (TestHost game = new TestHost())
		{
			// A shot from the goal held 0.7 s, then 10 s for the result screen to appear.
			string[] shot = { "click Play", "click Park1", "wait 4", "click Objective Panel", "wait 0.5", "press 858 308", "wait 0.7", "release", "wait 10" };
			Start(game);
			game.Do(shot.Concat(new[] { "click Menu", "wait 1", "click Back" }).ToArray());
			Assert.Equal("Main", Pages(game.host.Look()).Single());
			// Escape on the result leaves the level for the menu scene, where Area Select rather
			// than Main is shown.
			game.Do(shot.Concat(new[] { "key Escape", "wait 1" }).ToArray());
			Assert.Equal(("MainMenu2", "Area Select"), (Application.loadedLevelName, Pages(game.host.Look()).Single()));
		}
	}

	[Fact]
	public void A3_AreaIsRememberedAndLevelButtonsShowSavedProgressLocksAndHint()
	{
		using (TestHost game = new TestHost())
		{
			SaveProgress();
			// The first drag moves 10 px, under a tenth of an area, so the swiper stays on Park;
			// the second moves 200 px, one area on to Area51.
			string first = game.RunProcess("MainMenu2", "wait 0.2", "click Play", "look", "press 300 300", "drag 290 300", "release",
				"wait 1", "look", "press 300 300", "drag 100 300", "release", "wait 1", "look");
			Assert.Contains("Park1 Stars=Stars2, Park1 Reward=Reward", first);
			Assert.Contains("Park2 Stars=Stars0, Park2 Reward=NoReward", first);
			Assert.Contains("Area51 Lock=Lock", first);
			Assert.DoesNotContain("Park Lock", first);
			Assert.Contains("Label Hint 2:", first);
			Assert.Equal(new[] { "Park", "Park", "Area51" }, Regex.Matches(first, "Swiper Areas: (\\w+)").Select(m => m.Groups[1].Value));
			// A new process opens the swiper on Area51, so the selected area is saved across runs.
			string second = game.RunProcess("MainMenu2", "wait 0.2", "click Play", "look");
			Assert.Contains("Swiper Areas: Area51", second);
		}
	}

	[Fact]
	public void A4_SoundSettingIsKeptAcrossRuns()
	{
		using (TestHost game = new TestHost())
		{
			// Clicking Sound switches it off; the second process reads that back, while vibration
			// keeps its default of on.
			string first = game.RunProcess("MainMenu2", "wait 0.2", "click Options", "click Sound", "look");
			Assert.Contains("Clicked hardware toggle: Audio", first);
			Assert.Contains("Sound Off=Off", first);
			string second = game.RunProcess("MainMenu2", "wait 0.2", "click Options", "look");
			Assert.Contains("Sound Off=Off", second);
			Assert.Contains("Vibration On=On", second);
		}
	}

	[Theory]
	[InlineData("German", null, "German")]
	[InlineData("German", "French", "French")]
	[InlineData("Chinese", null, "Chinese")]
	[InlineData("German", "Klingon", "English")]
	public void A4_LanguageFollowsDeviceOrForcedSetting(string device, string forced, string expected)
	{
		// The forced language wins over the device one, and an unknown forced name falls back to
		// English; only Chinese gets a replacement font.
		Environment.SetEnvironmentVariable("GAME_DEVICE_LANGUAGE", device);
		Environment.SetEnvironmentVariable("GAME_FORCE_LANGUAGE", forced);
		try
		{
			using (TestHost game = new TestHost())
			{
				game.Run("MainMenu2");
				Assert.Equal(expected, Localization.instance.currentLanguage);
				UIFont font = GameObject.Find("Font").GetComponent<UIFont>();
				Assert.Equal(expected == "Chinese", font.replacement != null);
			}
		}
		finally
		{
			// Cleared in finally so the variables do not leak into later tests in the same
			// process, even when an assertion fails.
			Environment.SetEnvironmentVariable("GAME_DEVICE_LANGUAGE", null);
			Environment.SetEnvironmentVariable("GAME_FORCE_LANGUAGE", null);
		}
	}

	[Fact]
	public void A5_ResetClearsProgressCreditAndUpgradesButKeepsSettingsAndLanguage()
	{
		using (TestHost game = new TestHost())
		{
			SaveProgress();
			PlayerPrefs.SetInt("Audio", 0);
			PlayerPrefs.Save();
			Environment.SetEnvironmentVariable("GAME_FORCE_LANGUAGE", "French");
			try
			{
				game.RunProcess("MainMenu2", "wait 0.2", "click Options", "click Reset");
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_FORCE_LANGUAGE", null);
			}
			Engine.Reset();
			// Credit returns to 0, fame to 100, Park2 closes and Upgrades holds only
			// CostumeNormal, while the Audio setting and French language written before the reset
			// stay.
			Assert.Equal(new object[] { 0, 100, 0, "CostumeNormal", 0, "French" }, new object[] { PlayerPrefs.GetInt("Player-Credit"),
				PlayerPrefs.GetInt("Player-Fame"), PlayerPrefs.GetInt("Park2-progress"), PlayerPrefs.GetString("Upgrades"),
				PlayerPrefs.GetInt("Audio"), PlayerPrefs.GetString("Language") });
			string after = game.RunProcess("MainMenu2", "wait 0.2", "click Play", "look");
			Assert.Contains("Park1 Stars=Stars0, Park1 Reward=NoReward", after);
			Assert.Contains("Label Hint 1:", after);
		}
	}

	[Fact]
	public void A6_CreditsSwapTheMusicAndScrollTheNamesFromTheTop()
	{
		using (TestHost game = new TestHost())
		{
			Start(game);
			// Both sources are taken before the credits open, so the checks below see the same
			// objects after each click.
			AudioSource music = GameObject.FindWithTag("Music").audio, credits = GameObject.Find("Credits Music").audio;
			AnimationState scroll = GameObject.Find("Names").animation["Scroll"];
			game.Do("click Credits", "wait 2");
			Assert.Equal((false, true), (music.isPlaying, credits.isPlaying));
			// After 2 s on the credits page the scroll animation is about 2 s in; clicking Credits
			// again restarts it near 0.
			Assert.InRange(scroll.time, 1.9f, 2.1f);
			game.Do("click Back");
			Assert.Equal((true, false), (music.isPlaying, credits.isPlaying));
			game.Do("click Credits");
			Assert.InRange(scroll.time, 0f, 0.1f);
		}
	}

	// The page history: the last page, and the one before it (the first page stands for both).
	[Theory]
	[InlineData("Main", "Main", "Main")]
	[InlineData("Main,Settings", "Settings", "Main")]
	[InlineData("Main,Settings,Settings", "Settings", "Main")]
	[InlineData("Main,Settings,Main", "Main", "Settings")]
	public void PageHistoryKeepsTheLastAndThePreviousPage(string shown, string last, string previous)
	{
		using (TestHost game = new TestHost())
		{
			Start(game);
			// With lastActive cleared, the first page shown becomes both last and previous;
			// showing the same page twice does not push it into the previous slot.
			UIMenuPage.lastActive = null;
			foreach (string page in shown.Split(','))
				UIMenuPage.Get(page).ShowUI();
			Assert.Equal((last, previous), (UIMenuPage.lastActive, UIMenuPage.prevActive));
		}
	}

	// A back button goes to the page shown before its own, else to its fallback; Area Select's Back goes to Main, also
	// after the pages it opens.
	[Theory]
	[InlineData("Settings", "Main")]
	[InlineData("Play,Prepare", "Area Select")]
	[InlineData("Play,Prepare,Back", "Main")]
	public void BackGoesToThePageShownBefore(string clicks, string expected)
	{
		using (TestHost game = new TestHost())
		{
			Start(game);
			// Data rows name the Settings page, but its button is Options, so the name is
			// rewritten; every row ends with a Back click.
			game.Do(clicks.Replace("Settings", "Options").Split(',').Select(c => "click " + c).Append("click Back").ToArray());
			Assert.Equal(expected, UIMenuPage.lastActive);
		}
	}

	// A drag moves the swiper by one area at least once it passes a tenth of an area, and no further than the ends.
	[Theory]
	[InlineData(-200, 1)]
	[InlineData(-20, 0)]
	[InlineData(200, 0)]
	[InlineData(-1000, 2)]
	[InlineData(-2400, 3)]
	public void SwipeMovesTheAreaIndex(int dx, int index)
	{
		using (TestHost game = new TestHost())
		{
			Start(game);
			UISwipeActivator areas = GameObject.Find("Areas").GetComponent<UISwipeActivator>();
			// Starting at index 0 makes dx alone decide the move: -1000 moves two areas, -2400
			// stops at index 3, and a positive drag cannot go below 0.
			areas.selectionIndex = 0;
			game.Do("click Play", "wait 1", "press 300 300", "drag " + (300 + dx) + " 300", "release");
			Assert.Equal(index, areas.selectionIndex);
		}
	}

	// A reset keeps the purchases that are not used up, and grants none that were not bought.
	[Theory]
	[InlineData(Inventory.StoreItem.GamePurchase, true, true)]
	[InlineData(Inventory.StoreItem.SoccerMoves_CoinMultiplier, true, true)]
	[InlineData(Inventory.StoreItem.SoccerMoves_InfinityDrink, true, true)]
	[InlineData(Inventory.StoreItem.Credit_Coins, true, false)]
	[InlineData(Inventory.StoreItem.GamePurchase, false, false)]
	public void ResetKeepsPurchases(Inventory.StoreItem item, bool bought, bool kept)
	{
		using (TestHost game = new TestHost())
		{
			Start(game);
			if (bought)
				Inventory.instance.PurchaseItem(item, 1);
			game.Do("click Options", "click Reset");
			Assert.Equal(kept, Inventory.instance.IsPurchased(item));
			// Credit is cleared in every row, whether or not an item was bought.
			Assert.Equal(0, FBGameManager.instance.credit);
		}
	}

	// The hint shown is the one for the last open level (its index less one), else any that is open already.
	[Theory]
	[InlineData("Park1", "Hint 1")]
	[InlineData("Park2", "Hint 2")]
	[InlineData("Park3", "Hint 3")]
	[InlineData("Area51_2", "Hint ")]
	public void HintFitsTheProgress(string lastOpen, string hint)
	{
		using (TestHost game = new TestHost())
		{
			Engine.Reset();
			// TakeWhile plus Append marks every level up to and including lastOpen as open, in
			// list order.
			foreach (string scene in new[] { "Park1", "Park2", "Park3", "Area51_1", "Area51_2" }.TakeWhile(s => s != lastOpen).Append(lastOpen))
				PlayerPrefs.SetInt(scene + "-progress", 1);
			PlayerPrefs.Save();
			string output = game.RunProcess("MainMenu2", "wait 0.2", "click Play", "look");
			// Single fails unless exactly one hint label is shown; for Area51_2 any numbered hint
			// passes, since only the "Hint " prefix is checked.
			Assert.StartsWith(hint, Assert.Single(Regex.Matches(output, "^Label (Hint \\d)", RegexOptions.Multiline)).Groups[1].Value);
		}
	}
}
