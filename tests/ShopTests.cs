// Jobs B1-B6: energy, Level Prepare's upgrades, costumes, area unlocks, the shop and library, the real-money store and
// the wallet with its tamper check.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Coins pay for upgrades, costumes and the shop's levels in these tests; fame pays for areas,
	/// refills and library items.
	/// </summary>
	const FBGameManager.CreditType Coins = FBGameManager.CreditType.Coins;
	const FBGameManager.CreditType Fame = FBGameManager.CreditType.Fame;
	/// <summary>
	/// From the main page, opening Play and dragging the area pages left once reaches Area 51.
	/// </summary>
	static readonly string[] ToArea51 = { "click Play", "press 400 300", "drag 200 300", "release", "wait 1" };

	// A new player (the test host starts the game afresh) with that credit, on the main page.
	static TestHost NewPlayer(int coins = 0, int fame = 100)
	{
		TestHost game = new TestHost();
		game.Run("MainMenu2", "wait 1");
		// A new player starts with 100 fame and no coins, so fame is added as a difference: fame
		// 50 adds -50.
		FBGameManager.instance.AddCredit(coins, Coins);
		FBGameManager.instance.AddCredit(fame - 100, Fame);
		return game;
	}

	// The last value a label showed.
	static string Label(string output, string name)
	{
		// The multiline anchors and the optional carriage return match a label line under either
		// newline style, and Last picks the most recent value.
		return Regex.Matches(output, "^Label " + name + ": (.*?)\r?$", RegexOptions.Multiline).Last().Groups[1].Value;
	}

	static string Pages(string look)
	{
		return look.Split('\n').First(l => l.StartsWith("Pages:"));
	}

	static string Look(TestHost game, params string[] actions)
	{
		// The actions run first; only the look that follows is returned.
		game.Do(actions);
		return game.host.Look();
	}

	[Fact]
	public void B1_ALevelCostsEnergyWhichComesBackOverTimeOrForFame()
	{
		using (TestHost game = new TestHost())
		{
			string first = game.RunProcess("MainMenu2", new[] { "wait 1", "click Play", "click Park1", "wait 1", "look" });
			Assert.Contains("Scene: Park1", first);
			// The reminder lands between 1700 and 1899 s out, near the 1800 s that one charge
			// takes in the rules below.
			Assert.Matches("Notification scheduled: \\d+ in 1[78]\\d\\d s: .* / Your energy is full", first);
			// One level used one of eight charges: 7/8 is 87.5%, shown as 88%.
			Assert.Contains("Energy Fill=EnergyBar 88%", game.RunProcess("MainMenu2", "wait 1", "look"));

			// Half an hour later: the save (sealed again, as the game seals it) holds an older time stamp.
			game.Run("MainMenu2");
			// Backdating the stamp by 31 minutes passes one 30-minute charge, so 7 becomes 8 and
			// the bar is full. SaveMd5 reseals the save, so the change is not reported as
			// tampering.
			PlayerPrefs.SetString("EnergyTimeStamp", DateTime.UtcNow.AddMinutes(-31).ToString());
			FBGameManager.instance.SaveMd5();
			string later = game.RunProcess("MainMenu2", "wait 1", "look");
			Assert.Contains("Energy Fill=EnergyBar 100%", later);
			Assert.DoesNotContain("tampered", later);
		}
		using (TestHost game = NewPlayer())
		{
			// With no energy, both picking a level and kicking off from Prepare end on the
			// out-of-energy dialog, with the menu still loaded.
			Energy.ResetToZero();
			Assert.Contains("Label Out Title: Out of energy!", Look(game, "click Play", "click Park1", "wait 1"));
			string look = Look(game, "click Close", "click Prepare", "click Kick Off", "wait 1");
			Assert.Contains("Scene: MainMenu2", look);
			Assert.Contains("Label Out Title: Out of energy!", look);
			Assert.Contains("Label Fill Cost: 100", look);
			// The refill costs the player's whole 100 fame, leaving 0.
			look = Look(game, "click Fill Energy", "wait 3");
			Assert.Equal(Energy.g_Max, Energy.g_Current);
			Assert.Equal("0", Label(look, "Fame"));
			Assert.Contains("Energy Fill=EnergyBar 100%", look);
		}
	}

	[Fact]
	public void B1_InALevelNoEnergyOffersARefillAndAfterTenTriesInfiniteEnergy()
	{
		using (TestHost game = NewPlayer())
		{
			// The level is played through so that Replay can be clicked.
			game.Run("Park2", "wait 3", "click Objective Panel", "wait 0.5", "press 858 308", "wait 0.7", "release", "wait 14");
			Energy.ResetToZero();
			string look = Look(game, "click Replay");
			Assert.Equal("Pages: Get Energy", Pages(look));
			Assert.Contains("Label Out Title: Out of energy!", look);
			// Nine more Replays make ten tries without energy, which brings up the infinite-energy
			// offer. Buying it here only reaches the ParentalMode message, so energy stays finite.
			string output = game.Do(Enumerable.Repeat("click Replay", 9).Append("click Buy Offer").ToArray());
			Assert.Contains("Infinite Energy Offer, ParentalMode Message", Pages(game.host.Look()));
			Assert.Contains("IAP State machine in state: ParentalMode", output);
			Assert.False(Energy.isInfinite);

			// The refill spends all 100 fame. The next Replay then opens no page and costs one
			// charge.
			look = Look(game, "click Later", "click Replay", "click Fill Energy", "wait 3");
			Assert.Equal(Energy.g_Max, Energy.g_Current);
			Assert.Equal(0, FBGameManager.instance.fame);
			Assert.Equal("Pages: ", Pages(Look(game, "click Replay", "wait 1")));
			Assert.Equal(Energy.g_Max - 1, Energy.g_Current);
		}
	}

	// Without a no-credit dialog, the refill is off while the fame is short and on again once the fame covers it.
	[Fact]
	public void TheRefillComesBackOnceTheFameCoversIt()
	{
		using (TestHost game = NewPlayer(fame: 50))
		{
			UIButtonEnergyFill fill = GameObject.Find("Fill Energy").GetComponent<UIButtonEnergyFill>();
			// Without the no-credit dialog, the button's colour shows whether it can be used:
			// disabled at 50 fame, enabled at 100, and the refill then leaves 0 fame.
			fill.m_UINoCredit = null;
			Energy.Use();
			game.Do("click More Energy", "click Close");
			Assert.Equal(fill.m_DisabledColor, fill.sprite.color);
			FBGameManager.instance.AddCredit(50, Fame);
			game.Do("click More Energy");
			Assert.Equal(fill.m_EnabledColor, fill.sprite.color);
			game.Do("click Fill Energy");
			Assert.Equal(Energy.g_Max, Energy.g_Current);
			Assert.Equal(0, FBGameManager.instance.fame);
		}
	}

	// The bar, deactivated while it steps to a new energy, follows the energy once it is back.
	[Fact]
	public void TheEnergyBarFollowsTheEnergyAfterBeingDeactivatedMidway()
	{
		using (TestHost game = NewPlayer())
		{
			UIEnergy bar = GameObject.Find("Energy Bar").GetComponent<UIEnergy>();
			Energy.Use();
			Energy.Use();
			game.Do("wait 0.05");
			// The bar is deactivated while it steps toward the new value. Once it is active again,
			// its fill must match two charges used: (8 - 2) / 8 is 0.75.
			bar.gameObject.active = false;
			game.Do("wait 0.5");
			bar.gameObject.active = true;
			game.Do("wait 0.5");
			Assert.Equal((Energy.g_Max - 2) / 8f, bar.m_BarUI.fillAmount);
		}
	}

	[Fact]
	public void B2_UpgradesAreBoughtWithCoinsOrUnlockedEarlyForThreeTimesThePrice()
	{
		using (TestHost game = NewPlayer(coins: 1000))
		{
			// The Chill Drink costs 100 of the 1000 coins, leaving 900, and comes with two uses.
			string look = Look(game, "click Play", "click Prepare", "click Chill Drink", "click Buy", "wait 3");
			Assert.Equal("900", Label(look, "Coins"));
			Assert.Equal("2", Label(look, "Chill Drink Uses"));
			// Dribble is locked until Park level 2. Unlocking it now costs 600, three times its
			// 200 price, so the unlock and the buy take 900 down to 100.
			look = Look(game, "click Dribble", "click Unlock");
			Assert.Contains("Label Unlocks At: Lv.Park 2", look);
			Assert.Equal("600", Label(look, "Unlock Price"));
			look = Look(game, "click Unlock Now", "click Buy", "wait 3");
			Assert.Equal("100", Label(look, "Coins"));
			Assert.Equal("4", Label(look, "Dribble Uses"));
			// The early unlock is recorded under the FlickRun type.
			Assert.True(FBGameManager.instance.IsUpgradeUnlocked(UpgradeFactory.UpgradeType.FlickRun));
			// A further buy with 100 coins fails and charges nothing.
			look = Look(game, "click Buy", "wait 1");
			Assert.Contains("Not Enough Credit", Pages(look));
			Assert.Equal(100, FBGameManager.instance.credit);
		}
	}

	[Fact]
	public void B3_ACostumeIsBoughtEquippedAndShownInTheNextLevel()
	{
		using (TestHost game = NewPlayer(coins: 300))
		{
			// The Zombie kit costs all 300 coins and is worn at once.
			string look = Look(game, "click Play", "click Prepare", "click Zombie", "click Buy", "wait 3");
			Assert.Equal("0", Label(look, "Coins"));
			Assert.Contains("Zombie Equipped=Equipped", look);
			Assert.Equal(UpgradeFactory.UpgradeType.CostumeZombie, UpgradePlayerTexture.activeType);
			Assert.Contains("Label Label: Equip", Look(game, "click You"));
			// The flag marks a costume not yet shown in a level; playing the level clears it.
			Assert.True(UpgradePlayerTexture.hasNewActiveUpgrade);

			// The level's costume camera circles the player close by, then gives the camera back.
			game.Do("click Kick Off", "wait 1");
			Transform striker = GameObject.Find("Striker").transform;
			float nearest = float.MaxValue;
			// The camera's distance to the striker is sampled every 0.1 s for five seconds, and
			// its closest pass must come within 3 units.
			for (int i = 0; i < 50; i++)
			{
				game.Do("wait 0.1");
				nearest = Mathf.Min(nearest, Vector3.Distance(Camera.main.transform.position, striker.position));
			}
			Assert.InRange(nearest, 0, 3);
			Assert.False(UpgradePlayerTexture.hasNewActiveUpgrade);
		}
		// The Gold kit is had by a Facebook share: not signed in, the share fails; signed in, the kit is the reward.
		using (TestHost game = NewPlayer())
		{
			Assert.Contains("Share Failed", Pages(Look(game, "click Play", "click Prepare", "click Gold", "click Share For Gold", "wait 0.1")));
			Assert.False(UpgradeFactory.HasUpgrade(UpgradeFactory.UpgradeType.CostumeGold));
			Prime31.FacebookCombo.signedIn = true;
			game.Do("click Share For Gold", "wait 0.1");
			Assert.True(UpgradeFactory.HasUpgrade(UpgradeFactory.UpgradeType.CostumeGold));
		}
	}

	// The Gold kit had in an earlier run is not put on again when selected: the costume worn stays.
	[Fact]
	public void B3_ACostumeHadInAnEarlierRunIsNotPutOnAgainWhenSelected()
	{
		using (TestHost game = NewPlayer())
		{
			Prime31.FacebookCombo.signedIn = true;
			// The share gets the Gold kit, and then Gold, You and Buy are clicked, yet the Normal
			// costume stays on.
			game.Do("click Play", "click Prepare", "click Gold", "click Share For Gold", "wait 0.1", "click Gold", "click You", "click Buy", "wait 1");
			Assert.Equal(UpgradeFactory.UpgradeType.CostumeNormal, UpgradePlayerTexture.activeType);
			// Quitting ends this run, so RunProcess starts a fresh one from the save.
			game.host.Quit();
			string later = game.RunProcess("MainMenu2", "wait 1", "click Play", "click Prepare", "click Gold", "look");
			// Selecting Gold in the new run neither saves it as the costume nor equips it.
			Assert.DoesNotContain("Saving costume", later);
			Assert.DoesNotContain("Gold Equipped=Equipped", later);
		}
	}

	[Fact]
	public void B4_AnAreaIsUnlockedWithFameAndPlaysItsUnlock()
	{
		using (TestHost game = NewPlayer(fame: 100))
		{
			// The volume is read first so the dip during the unlock can be measured against it.
			AudioSource music = GameObject.FindWithTag("Music").audio;
			float volume = music.volume;
			game.Do(ToArea51);
			game.Do("click Unlock Area", "click Buy Area", "wait 0.5");
			// Half a second in, the area's animation is playing and the music is lowered. Four
			// seconds later the area is open, the music is back and the 100 fame is spent.
			Assert.True(GameObject.Find("Area51").animation.isPlaying);
			Assert.True(music.volume < volume);
			string look = Look(game, "wait 4");
			Assert.False(FBGameManager.instance.IsAreaLocked("Area51"));
			Assert.Equal(volume, music.volume);
			Assert.Equal("0", Label(look, "Fame"));

			// One more page left reaches Pitch, which 0 fame cannot buy.
			look = Look(game, "press 400 300", "drag 200 300", "release", "wait 1", "click Unlock Area", "click Buy Area");
			Assert.Contains("Not Enough Credit", Pages(look));
			Assert.True(FBGameManager.instance.IsAreaLocked("Pitch"));
		}
	}

	[Fact]
	public void B4_LevelsAndLibraryItemsAreBoughtAndAKitItemEquipped()
	{
		using (TestHost game = NewPlayer(coins: 500, fame: 60))
		{
			// The shop's first Buy spends all 500 coins and opens Pitch, so Unlock All then finds
			// no coins left.
			string look = Look(game, "click Shop", "click Buy", "wait 3");
			Assert.False(FBGameManager.instance.IsAreaLocked("Pitch"));
			Assert.Equal("0", Label(look, "Coins"));
			look = Look(game, "click Unlock All", "click Buy");
			Assert.Contains("Not Enough Credit", Pages(look));

			// The Keeper Card costs 50 of the 60 fame.
			look = Look(game, "click Close", "click Back", "click Library", "click Keeper Card", "click Buy", "wait 3");
			Assert.Equal("10", Label(look, "Fame"));
			Assert.Contains("Keeper Card Owned=Owned", look);
			Assert.True(UILibraryItem.IsBought("Library.Keeper Card"));
			Assert.Matches("Label Boots Item: \\w+ Boots", look);
			// A fixed seed makes the random equips repeatable; after three of them, a shirt or
			// bracers item is shown.
			UnityEngine.Random.seed = 1;
			look = Look(game, "click Equip Random", "click Equip Random", "click Equip Random");
			Assert.Matches("Label (Body|Bracers) Item: \\w+ (Shirt|Bracers)", look);
		}
	}

	[Fact]
	public void B5_TheStoreAnswersUnpaidAndGrantsNothing()
	{
		using (TestHost game = NewPlayer())
		{
			// With purchases turned off, the store reaches ParentalMode and shows its message.
			string output = game.Do("click Store", "click Full Game", "click Buy");
			Assert.Contains("IAP State machine in state: Ready", output);
			Assert.Contains("IAP State machine in state: ParentalMode", output);
			Assert.Contains("Label ParentalMode Message Text: Purchases are turned off on this device.", game.host.Look());
			// No product bought and no Restore grants anything: no purchase succeeds, none is
			// recorded, and coins and fame stay at 0 and 100.
			output = game.Do("click Close", "click Coins", "click Buy", "click Coin Multiplier", "click Buy", "click Infinity Drink", "click Buy", "click Buy Offer", "click Restore");
			Assert.Contains("IAP: restore: no purchases to restore", output);
			Assert.Contains("Label Restoring Text: Restoring your purchases...", game.host.Look());
			Assert.DoesNotContain("Purchase successfull", output);
			Assert.DoesNotContain(Inventory.instance.GetItemIDs(), id => Inventory.instance.IsPurchased(id));
			Assert.Equal((0, 100), (FBGameManager.instance.credit, FBGameManager.instance.fame));
		}
	}

	[Fact]
	public void B6_TheWalletIsKeptAcrossRunsAndAChangedSaveIsCaught()
	{
		using (TestHost game = new TestHost())
		{
			// The first run unlocks Area 51 with the starting 100 fame.
			string first = game.RunProcess("MainMenu2", ToArea51.Prepend("wait 1").Concat(new[] { "click Unlock Area", "click Buy Area", "wait 4", "look" }).ToArray());
			Assert.Equal("0", Label(first, "Fame"));
			// The second run reads 0 coins and 0 fame back from the save, with no tamper warning.
			string second = game.RunProcess("MainMenu2", "wait 1", "look");
			Assert.Equal(("0", "0"), (Label(second, "Coins"), Label(second, "Fame")));
			Assert.DoesNotContain("tampered", second);

			string prefs = Path.Combine(game.saveDir, "PlayerPrefs.txt");
			// Raising the credit in the saved text by hand is caught. The third run warns, puts
			// the wallet back to a new player's 0 coins and 100 fame, and shows the energy bar
			// empty.
			File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), "Player-Credit\t\\d+", "Player-Credit\t99999"));
			string third = game.RunProcess("MainMenu2", "wait 1", "look");
			Assert.Contains("Save file appears to have been tampered with!", third);
			Assert.Equal(("0", "100"), (Label(third, "Coins"), Label(third, "Fame")));
			Assert.Contains("Energy Fill=EnergyBar 0%", third);
		}
	}

	// Rules.

	[Theory]
	[InlineData(3, 0, 3, 1801)]
	[InlineData(3, 1801, 4, 1801)]
	[InlineData(3, 4000, 5, 1401)]
	[InlineData(0, 100000, 8, 801)]
	public void EnergyComesBackOneChargePerHalfHourAway(int energy, int secondsAway, int expected, int nextIn)
	{
		// Each charge takes 1800 s. At 4000 s away, two charges (3600 s) leave 400 s over, so 3
		// becomes 5 with about 1400 s to the next charge. At 100000 s, energy fills to the cap of
		// 8 and the timer shows about 800 s. The window runs from three below to one above the
		// expected value.
		using (TestHost game = NewPlayer())
		{
			// Pausing first means the resume below works out energy again from the values set in
			// between.
			game.Do("pause");
			PlayerPrefs.SetInt("Energy", energy);
			PlayerPrefs.SetString("EnergyTimeStamp", DateTime.UtcNow.AddSeconds(-secondsAway).ToString());
			game.Do("resume");
			Assert.Equal(expected, Energy.g_Current);
			Assert.InRange(Energy.g_TimeTillRecharge.TotalSeconds, nextIn - 3, nextIn + 1);
		}
	}

	// The area reached is the area of the last open level of the game's list: Park (area 0), then Area 51 (area 1).
	[Theory]
	[InlineData("Park10", 150, 100)]
	[InlineData("Area51_1", 225, 175)]
	public void UpgradeAndRefillPricesRiseWithTheAreaReached(string reached, int price, int refill)
	{
		using (TestHost game = NewPlayer())
		{
			// Opening a later level moves the area reached: a Park level prices the upgrade at 150
			// and the refill at 100, an Area 51 level at 225 and 175.
			FBGameManager.instance.levels.First(l => l.sceneName == reached).progress = FBGameManager.LevelProgress.Unlocked;
			Energy.Use();
			UIMenuPage.Get("Level Prepare").ShowUI();
			string look = Look(game, "click Focus Drink", "click More Energy");
			Assert.Equal(price.ToString(), Label(look, "Price Label"));
			Assert.Equal(refill.ToString(), Label(look, "Fill Cost"));
		}
	}

	[Theory]
	[InlineData("i\tPlayer-Credit\t", "5000", true)]
	[InlineData("i\tPlayer-Fame\t", "999", true)]
	[InlineData("i\tEnergy\t", "3", true)]
	[InlineData("i\tInventoryItem.GamePurchase.Quantity\t", "1", true)]
	[InlineData("i\tPark2-progress\t", "1", false)]
	public void TheTamperCheckCoversCreditEnergyAndPurchases(string key, string value, bool caught)
	{
		using (TestHost game = NewPlayer(coins: 100))
		{
			game.Do("pause");
			string prefs = Path.Combine(game.saveDir, "PlayerPrefs.txt");
			// The pause lets the save be edited on disk, and each row rewrites one integer entry.
			// Credit, fame, energy and a purchase count are covered, so changing any of them
			// resets the 100 coins to 0; a level's progress is not covered, so the coins stay.
			File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), key + "\\d+", key + value));
			string output = game.Run("MainMenu2", "wait 1");
			Assert.Equal(caught, output.Contains("Save file appears to have been tampered with!"));
			Assert.Equal(caught ? 0 : 100, FBGameManager.instance.credit);
		}
	}

	// The test's own platform store, which pays at once: the path a paid purchase takes.
	class PaidStore : OnlineStoreBase
	{
		public override void Purchase(string productID)
		{
			OnPurchaseSuccessful(productID, 1);
		}
	}

	class PaidLoader : AndroidProductLoader
	{
		/// <summary>
		/// The only change is that the loader hands out the paying store above.
		/// </summary>
		protected override ICloudStore CreatePlatformStore()
		{
			return new PaidStore();
		}
	}

	[Fact]
	public void PaidPurchasesAreGrantedAndKeptThroughResetAndRestart()
	{
		using (TestHost game = NewPlayer())
		{
			GameObject store = UIMenuPage.Get("Store").gameObject;
			// The store page's loader is replaced so that purchases go through PaidStore. The 0.1
			// s wait lets the swap take effect before the store opens.
			UnityEngine.Object.Destroy(store.GetComponent<AndroidProductLoader>());
			store.AddComponent<PaidLoader>();
			string output = game.Do("wait 0.1", "click Store", "click Coins", "click Buy", "click Coin Multiplier", "click Buy", "click Buy Offer", "wait 3");
			Assert.Contains("Purchase successfull: creditcoins_m", output);
			// The coin pack gives 500 coins; the offer makes energy infinite and removes its own
			// text.
			Assert.Equal(500, FBGameManager.instance.credit);
			Assert.True(Energy.isInfinite);
			Assert.DoesNotContain("Energy Offer Text", game.host.Look());

			// Resetting clears the coins and the coin pack's purchase but keeps the multiplier
			// purchase.
			FBGameManager.instance.ResetProgress();
			Assert.Equal(0, FBGameManager.instance.credit);
			Assert.False(Inventory.instance.IsPurchased(Inventory.StoreItem.Credit_Coins));
			Assert.True(Inventory.instance.IsPurchased(Inventory.StoreItem.SoccerMoves_CoinMultiplier));
			// A fresh run after the reset finds the save consistent and the offer still gone.
			string later = game.RunProcess("MainMenu2", "wait 1", "click Store", "look");
			Assert.DoesNotContain("tampered", later);
			Assert.DoesNotContain("Energy Offer Text", later);
		}
	}

	[Theory]
	[InlineData("4.00", "20%")]
	[InlineData("4.02", "20%")]
	[InlineData("4.50", "10%")]
	[InlineData("3.50", "30%")]
	public void APacksDiscountIsMeasuredAgainstTheSmallestPack(string price, string discount)
	{
		using (TestHost game = NewPlayer())
		{
			Inventory inventory = Inventory.instance;
			// The smallest pack is fixed at 1.00, so only the bag's price varies: 4.00 and 4.02
			// both show 20%, 4.50 shows 10% and 3.50 shows 30%.
			inventory.UpdateItem(inventory.ItemToString(Inventory.StoreItem.Credit_Coins), "Coins", "", "1.00", "$1.00");
			inventory.UpdateItem(inventory.ItemToString(Inventory.StoreItem.Credit_MoneyBag), "Money Bag", "", price, "$" + price);
			string look = Look(game, "click Store", "click Money Bag");
			Assert.Equal(discount, Label(look, "Money Bag Discount"));
			Assert.Equal("$" + price, Label(look, "Money Bag Price"));
		}
	}
}
