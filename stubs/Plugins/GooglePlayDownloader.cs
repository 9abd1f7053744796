// Stand-in for the Google Play OBB Downloader plug-in: expansion files live in "obb" under the save folder; the
// stand-in cannot download, so a fetch is only recorded.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	// How many downloads were asked for.
	public static int fetchRequests;

	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		return Path.Combine(Application.persistentDataPath, "obb");
	}

	// The main expansion file (main.<version>.<package>.obb), or null when there is none.
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (!Directory.Exists(expansionFilePath))
			return null;
		string[] files = Directory.GetFiles(expansionFilePath, "main.*.obb");
		return files.Length > 0 ? files[0] : null;
	}

	public static void FetchOBB()
	{
		fetchRequests++;
		Debug.Log("GooglePlayDownloader: download of the expansion file requested (the stand-in cannot download)");
	}
}
