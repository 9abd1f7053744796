// The host's stand-in for the platform parts: the boot scene (expansion file), the map scene with the tilt look,
// and the analytics, reminder, ad, Game Center and sharing objects of the menu and the level.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterPlatformScenes()
	{
		Application.RegisterScene("Boot", Boot);
		Application.RegisterScene("Map", Map);
	}

	// The loading text and DownloadObb. A new save folder is a new install: it comes with its expansion file.
	static void Boot()
	{
		string obb = GooglePlayDownloader.GetExpansionFilePath();
		if (!Directory.Exists(obb))
		{
			Directory.CreateDirectory(obb);
			ZipFile.Open(Path.Combine(obb, "main.1.com.example.soccermoves.obb"), ZipArchiveMode.Create).Dispose();
		}
		UILabel text = Add<UILabel>(Make("Loading Text"), l => l.text = "LOADING, PLEASE WAIT...");
		Add<DownloadObb>(Make("Download Obb"), d => d.m_LoadingText = text);
	}

	// The map of nearby places: tiles and routes from the map server (GAME_MAP_SERVER, else the stand-in on a free
	// loopback port), a pin, the device's position (GAME_LOCATION) and the tilt look (sensors: GAME_SENSORS).
	static void Map()
	{
		string[] at = (Environment.GetEnvironmentVariable("GAME_LOCATION") ?? "51.5074,-0.1278").Split(',');
		Input.location.SetFix(float.Parse(at[0], CultureInfo.InvariantCulture), float.Parse(at[1], CultureInfo.InvariantCulture));
		string sensors = Environment.GetEnvironmentVariable("GAME_SENSORS") ?? "gyroscope,accelerometer";
		SystemInfo.supportsGyroscope = sensors.Contains("gyroscope");
		SystemInfo.supportsAccelerometer = sensors.Contains("accelerometer");

		string server = MapServer.Start(Environment.GetEnvironmentVariable("GAME_MAP_SERVER"));
		Add<CloudMade>(Make("CloudMade"), c =>
		{
			c.m_TileURL = server + "/{server}/{api_key}/{theme_id}/64/{zoom}/{x}/{y}.png";
			c.m_RouteURL = server + "/{api_key}/api/0.3/{start_lon},{start_lat},{end_lon},{end_lat}/{trans_mode}/shortest.js?offRoutes=false";
		});
		GameObject ui = Ui();
		GameObject map = Make("Map", ui);
		Add<BoxCollider>(map, c => c.size = new Vector3(384, 256, 10));
		GameObject tile = Make("Tile");
		Add<Renderer>(tile);
		Add<Tile>(tile, t => t.tint = Color.white);
		Resources.Register("Map/Tile", tile); // an asset, as a prefab is
		Add<TileLayer>(map, l => l.m_TemplateTile = tile.GetComponent<Tile>());
		GameObject pin = Make("Stadium Pin", map);
		Add<UILabel>(pin, l => l.text = "Stadium");
		Add<UIMapPin>(pin, p => { p.latitude = 51.556f; p.longitude = -0.2796f; });
		// In front of the UI camera, where a unit is a pixel (the camera's 60 degrees over 640 pixels): the map's box
		// takes the middle 384 x 256 pixels of the screen.
		map.transform.localPosition = new Vector3(0, 0, 554);
		Add<UIButtonLoadScene>(Button(ui, "Back", "Back"), b => b.levelName = "MainMenu2");

		Add<FineOrientation>(Make("Orientation", null, "Orientation"));
		GameObject look = Make("Camera");
		Add<Camera>(look);
		Add<MouseLookOrientation>(look);
	}

	// The map button, the ad and Game Center buttons for their platforms, link sharing, analytics and reminders.
	static partial void MenuPlatform(GameObject ui)
	{
		GameObject main = GameObject.Find("Main");
		Add<UIButtonLoadScene>(Button(main, "Map", "Map"), b => b.levelName = "Map");
		GameObject ad = Button(main, "Show Ad", "Free coins");
		Add<SetActivePlatform>(ad, p => p.m_ActivePlatforms = new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer });
		Add<ShowAd>(ad);
		Add<UIButtonShowAd>(ad, b => b.m_ClickSound = new AudioClip());
		GameObject gameCenter = Button(main, "Game Center", "Game Center");
		Add<SetActivePlatform>(gameCenter, p => p.m_ActivePlatforms = new[] { RuntimePlatform.IPhonePlayer });
		Add<UIGameCenterButton>(gameCenter);
		GameObject chartBoost = Make("ChartBoost");
		Add<SetActivePlatform>(chartBoost, p => p.m_ActivePlatforms = new[] { RuntimePlatform.Android });
		Add<ChartBoost>(chartBoost);
		Social(ui, main, UIButtonSocial.Post.Message);
		Services();
	}

	// The result screen's sharing of the last shot, analytics and reminders.
	static partial void LevelPlatform(GameObject level)
	{
		Social(GameObject.FindWithTag("InGameMenu"), GameObject.Find("Result Buttons"), UIButtonSocial.Post.Screenshot);
		Services();
	}

	static void Services()
	{
		Add<FlurryEvents>(Make("Flurry"));
		Add<Notifications>(Make("Notifications"));
	}

	// The Facebook, Twitter and Weibo buttons, with their success and error dialogs beside the other dialogs.
	static void Social(GameObject dialogs, GameObject parent, UIButtonSocial.Post post)
	{
		UIWidgetCollection done = Dialog(dialogs, "Share Done", "Thanks for sharing!");
		UIWidgetCollection failed = Dialog(dialogs, "Share Failed", "Sharing failed.");
		string url = "http://www.example.com/soccer-moves";
		Action<UIButtonSocial> social = b =>
		{
			b.m_PostType = post;
			b.m_Reward = UpgradeFactory.UpgradeType.UndoMove;
			b.m_SuccessDialog = done;
			b.m_ErrorDialog = failed;
			b.m_PostMessage = "I'm playing Soccer Moves!";
			b.m_PostLinkURL = url;
		};
		Action<UIButtonFacebook> facebook = b =>
		{
			social(b);
			b.m_PostTitle = "Soccer Moves";
			b.m_PostCaption = "Plan the perfect goal";
			b.m_PostImageURL = url + "/icon.png";
		};
		Add<UIButtonFacebook>(Button(parent, "Facebook", "Facebook"), facebook);
		Add<UIButtonTwitter>(Button(parent, "Twitter", "Twitter"), social);
		Add<UIButtonWeibo>(Button(parent, "Weibo", "Weibo"), social);
		// Level Prepare's Gold kit is had by a Facebook share, with the kit as its reward.
		GameObject gold = GameObject.Find("Share For Gold");
		if (gold != null)
			Add<UIButtonFacebook>(gold, b => { facebook(b); b.m_Reward = UpgradeFactory.UpgradeType.CostumeGold; });
	}

	static UIWidgetCollection Dialog(GameObject parent, string name, string text)
	{
		GameObject go = Make(name, parent);
		Add<UILabel>(Make("Text", go), l => l.text = text);
		Add<EventOnShow>(go);
		return Add<UIWidgetCollection>(go);
	}
}
