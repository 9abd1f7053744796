// Jobs D1-D6: sharing, analytics, reminders, the expansion file at boot, the map, the tilt look and platform objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class PlatformTests
{
	// The menu's main page, in this process.
	static string Menu(TestHost game, params string[] actions)
	{
		// Every call first waits 0.2 s on MainMenu2 and then runs the given actions.
		return game.Run("MainMenu2", new[] { "wait 0.2" }.Concat(actions).ToArray());
	}

	[Fact]
	public void D1_SharingTheLastShotNeedsSignInThenPostsIt()
	{
		using (TestHost game = new TestHost())
		{
			// Past the intro and the objective, the striker shoots, the result shows.
			game.Run("Park1", "wait 3", "click Objective Panel", "wait 0.5", "press 858 308", "wait 0.7", "release", "wait 8");
			// Nobody is signed in, so the two networks that need a sign-in report errors while
			// Weibo posts at once, and the page shown is Share Failed.
			string output = game.Do("click Facebook", "wait 0.1", "click Twitter", "wait 0.1", "click Weibo", "look");
			Assert.Contains("Facebook error: Not signed in to Facebook.", output);
			Assert.Contains("Twitter login error: Not signed in to Twitter.", output);
			Assert.Contains("Posting an image on Weibo", output);
			Assert.Contains("Pages: Share Failed", output);
			FacebookCombo.signedIn = true;
			output = game.Do("click Facebook", "wait 0.1", "look");
			// The posted image must match the size of solution.png in the save folder, which ties
			// the post to the shot just saved.
			int png = File.ReadAllBytes(Path.Combine(game.saveDir, "solution.png")).Length;
			Assert.Contains(": \"My move in Soccer Moves!\" with an image of " + png + " bytes", output);
			Assert.Contains("Pages: Share Done", output);
		}
	}

	[Fact]
	public void SharingRewardIsGivenOnceWhateverTheNetwork()
	{
		using (TestHost game = new TestHost())
		{
			Menu(game);
			FacebookCombo.signedIn = true;
			TwitterCombo.signInAs = "player";
			// Both networks are signed in first, so each share below succeeds.
			int before = UpgradeFactory.UsesLeft(UpgradeFactory.UpgradeType.UndoMove);
			string output = game.Do("click Facebook", "wait 0.1");
			int rewarded = UpgradeFactory.UsesLeft(UpgradeFactory.UpgradeType.UndoMove);
			// A share on a second network, then one more on the first, adds no further uses: the
			// reward is given once.
			output = game.Do("click Twitter", "wait 0.1", "click Facebook", "wait 0.1", "look");
			Assert.Contains("Facebook: posted", output);
			Assert.Contains("Twitter: player posted", output);
			Assert.Contains("Pages: Main, Share Done", output);
			Assert.True(rewarded > before);
			Assert.Equal(rewarded, UpgradeFactory.UsesLeft(UpgradeFactory.UpgradeType.UndoMove));
			// The stored value names the upgrade that was given as the reward.
			Assert.Equal("UndoMove", PlayerPrefs.GetString("socialnetwork-post", ""));
		}
	}

	[Fact]
	public void D2_PlayIsLoggedToAnalytics()
	{
		using (TestHost game = new TestHost())
		{
			// The share fails because no one is signed in, which logs the Share Failed event. The
			// drags page to the next area and back before the level is prepared and kicked off.
			string output = Menu(game, "click Facebook", "wait 0.1", "click Play", "press 400 300", "drag 200 300", "release", "wait 1",
				"press 200 300", "drag 400 300", "release", "wait 1", "click Prepare", "click Kick Off", "wait 1");
			Assert.Contains("Flurry: Show UI {UI=Share Failed}", output);
			Assert.Contains("Flurry: Enter Menu {Menu=Area Select}", output);
			Assert.Contains("Flurry: Button Clicked {Button=Area Area51}", output);
			Assert.Contains("Flurry: Page Selected {Page=Area51}", output);
			Assert.Contains("Flurry: Level Played {Level=Park1} (timed)", output);
		}
	}

	[Fact]
	public void D3_RemindersAreSetOnResumeAndTheEnergyOneFollowsEnergy()
	{
		using (TestHost game = new TestHost())
		{
			// Resuming schedules the comeback reminders and stores each one's id under its own
			// key.
			string output = Menu(game, "resume");
			Assert.Contains("Setting notification comeback_notification_w6", output);
			int first = PlayerPrefs.GetInt("comeback_notification_w2");
			// A pause and resume cancels the stored w2 id and stores a new one in its place.
			output = game.Do("pause", "resume");
			Assert.Contains("Notification cancelled: " + first, output);
			Assert.NotEqual(first, PlayerPrefs.GetInt("comeback_notification_w2"));

			// Do returns the whole output so far, so its length marks where the later output
			// begins.
			int before = game.Do("click Play", "click Prepare", "click Kick Off", "wait 1").Length;
			// Once a level has used energy, pausing schedules the energy-full reminder and
			// resuming cancels it.
			output = game.Do("pause").Substring(before);
			Assert.Contains("Setting notification notifcation_energyfull", output);
			Assert.Contains("Canceling notification notifcation_energyfull", game.Do("resume").Substring(before));
		}
	}

	[Fact]
	public void ReminderIdsAreKeptAcrossRunsToBeCancelled()
	{
		using (TestHost game = new TestHost())
		{
			game.RunProcess("MainMenu2", "resume");
			// This is a second run. It finds the ids the first run saved, cancels them, then
			// schedules again; 172800 s is 48 hours.
			string second = game.RunProcess("MainMenu2", "resume");
			Assert.Contains("Canceling notification comeback_notification_w2", second);
			Assert.Contains("Notification scheduled: 5 in 172800 s", second);
		}
	}

	[Fact]
	public void D4_BootGoesToTheMenuWithTheExpansionFileElseFetchesIt()
	{
		using (TestHost game = new TestHost())
		{
			// Starting with no scene name goes through boot to MainMenu2 while the expansion files
			// are in place.
			Assert.Contains("Scene: MainMenu2", game.RunProcess("", "look"));

			// With every expansion file removed, the boot scene asks for one to be fetched. The
			// language variable is set so that the loading text comes out in German.
			foreach (string obb in Directory.GetFiles(Path.Combine(game.saveDir, "obb")))
				File.Delete(obb);
			Environment.SetEnvironmentVariable("GAME_DEVICE_LANGUAGE", "German");
			try
			{
				// The fetch counter is static, so the check compares against its value before this
				// run.
				int fetches = GooglePlayDownloader.fetchRequests;
				string output = game.Run("Boot", "wait 1", "look");
				Assert.Equal(fetches + 1, GooglePlayDownloader.fetchRequests);
				Assert.Contains("Scene: Boot", output);
				Assert.Contains("Label Loading Text: LADEN, BITTE WARTEN...", output);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_DEVICE_LANGUAGE", null);
				// Both the variable and the system language are put back, so later tests run in
				// English.
				Application.systemLanguage = SystemLanguage.English;
			}
			// An empty zip under the expected name is enough: within a second the boot moves on to
			// the menu.
			ZipFile.Open(Path.Combine(game.saveDir, "obb", "main.2.game.obb"), ZipArchiveMode.Create).Dispose();
			game.Do("wait 1");
			Assert.Equal("MainMenu2", Application.loadedLevelName);
		}
	}

	[Fact]
	public void D5_MapButtonShowsTilesFromTheMapServerAndAPinAndGetsARoute()
	{
		using (TestHost game = new TestHost())
		{
			string output = Menu(game, "click Map", "wait 1", "pinch 100", "look");
			Assert.Contains("Scene: Map", output);
			Assert.Contains("Map enabled", output);
			// The last map-server line names a png tile.
			Assert.Contains(".png", output.Split('\n').Last(l => l.StartsWith("Map server: ")));
			Vector3 pin = GameObject.Find("Stadium Pin").transform.localPosition;
			// After the pinch, the pin sits at negative x and at a y above 100 units.
			Assert.True(pin.x < -100 && pin.y > 100);

			List<Vector2> route = null;
			Action<List<Vector2>> got = r => route = r;
			// The handler is removed after the wait, so the static event keeps no reference into
			// this test.
			CloudMade.onRouteRecieved += got;
			CloudMade.GetRoute(new Vector2(-0.1278f, 51.5074f), new Vector2(-0.2796f, 51.556f));
			game.Do("wait 0.1");
			CloudMade.onRouteRecieved -= got;
			// The route starts at the start point's x and ends at the end point's y, to four
			// decimals.
			Assert.Equal(-0.1278f, route.First().x, 4);
			Assert.Equal(51.556f, route.Last().y, 4);
		}
	}

	[Fact]
	public void D5_ADragOnTheMapPansTheTilesAndThePin()
	{
		using (TestHost game = new TestHost())
		{
			game.Run("Map", "wait 1", "press 480 320", "drag 470 320", "release");
			Func<int> east = () => UnityEngine.Object.FindObjectsOfType(typeof(Tile)).Cast<Tile>().Where(t => t.shown).Max(t => t.x);
			int before = east();
			Vector3 pin = GameObject.Find("Stadium Pin").transform.localPosition;
			// Dragging 300 pixels left moves the pin 300 units left, within one unit, and brings
			// tiles further east into view.
			game.Do("press 480 320", "drag 180 320", "release");
			Assert.Equal(pin.x - 300, GameObject.Find("Stadium Pin").transform.localPosition.x, 1);
			Assert.True(east() > before);
		}
	}

	[Fact]
	public void AZoomStepShowsTheReusedTilesAtTheirNewPlaces()
	{
		using (TestHost game = new TestHost())
		{
			game.Run("Map", "wait 1", "pinch 300");
			TileLayer layer = (TileLayer)UnityEngine.Object.FindObjectOfType(typeof(TileLayer));
			// A pinch of 300 takes the tile layer to zoom 13.
			Assert.Equal(13, layer.zoom);
			// Every shown tile, including those kept from the earlier zoom, must sit where
			// TileToScreenPos places its own x, y and zoom.
			foreach (Tile t in layer.GetComponentsInChildren<Tile>().Where(t => t.shown))
				Assert.Equal(layer.TileToScreenPos(t.x, t.y, t.zoom), t.transform.localPosition);
		}
	}

	[Fact]
	public void TilesAreCachedByTheirNameAndNotFetchedAgain()
	{
		using (TestHost game = new TestHost())
		{
			game.Run("Map", "wait 1");
			Tile[] tiles = UnityEngine.Object.FindObjectsOfType(typeof(Tile)).Cast<Tile>().ToArray();
			Assert.NotEmpty(tiles);
			foreach (Tile t in tiles)
			{
				// A tile's object name is its tile name, and its cache file is that name plus .png
				// in the save folder.
				Assert.Equal(t.tileName, t.name);
				Assert.Equal(Path.Combine(game.saveDir, t.tileName + ".png"), Path.GetFullPath(CloudMade.TileFileName(t.x, t.y, t.zoom)));
				Assert.True(File.Exists(CloudMade.TileFileName(t.x, t.y, t.zoom)));
			}
			// With the tiles already on disk, a second load of the map asks the server for
			// nothing.
			int before = game.Do().Length;
			Assert.DoesNotContain("Map server: ", game.Run("Map", "wait 1").Substring(before));
		}
	}

	[Theory]
	[InlineData("{\"route_geometry\":[[51.5,-0.12],[51.75,-0.25]]}", "-0.12 51.5,-0.25 51.75")]
	[InlineData("[[51,0],[51.5,-0.12],[52,1.5]]", "-0.12 51.5")]
	public void RoutePointsAreReadAsLatitudeLongitudePairsWithDecimals(string served, string points)
	{
		using (TestHost game = new TestHost())
		{
			game.Run("Map");
			string file = Path.Combine(game.saveDir, "route.js");
			// The route URL is pointed at a local file holding the served text.
			File.WriteAllText(file, served);
			((CloudMade)UnityEngine.Object.FindObjectOfType(typeof(CloudMade))).m_RouteURL = "file://" + file;
			string read = null;
			// Points print as x then y with invariant decimals, so the served latitude, longitude
			// pairs come back swapped. In the second case only the pair with a decimal point in
			// both numbers comes through, and [51,0] and [52,1.5] are dropped.
			Action<List<Vector2>> got = r => read = string.Join(",", r.Select(p => p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture)));
			CloudMade.onRouteRecieved += got;
			CloudMade.GetRoute(Vector2.zero, Vector2.zero);
			game.Do("wait 0.1");
			CloudMade.onRouteRecieved -= got;
			Assert.Equal(points, read);
		}
	}

	[Fact]
	public void D6_TiltLookFollowsTheGyroscopeAndPlatformObjectsStay()
	{
		using (TestHost game = new TestHost())
		{
			string output = Menu(game, "look");
			// The menu's last button line offers Show Ad. Of the two platform objects looked up,
			// only the second is present.
			Assert.Contains("Show Ad", output.Split('\n').Last(l => l.StartsWith("Buttons: ")));
			Assert.False(GameObject.Find("Game Center"));
			Assert.True(GameObject.Find("ChartBoost"));

			game.Run("Map", "sensor gyro 30 0 0");
			// The expected camera turn chains fixed rotations around the 30-degree gyro reading,
			// and the camera must come within one degree of it.
			Quaternion expected = Quaternion.Euler(90, -90, 0) * Quaternion.Euler(30, 0, 0) * Quaternion.Euler(0, 0, 90) * new Quaternion(0, 0, 0.7071f, 0.7071f);
			Assert.True(Quaternion.Angle(expected, GameObject.Find("Camera").transform.rotation) < 1);
		}
	}
}
