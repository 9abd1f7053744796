// Stand-in for PreviewLabs.PlayerPrefs: strings kept in PreviewLabsPlayerPrefs.json in the save folder, written
// by Flush.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static string g_Path;
		static Dictionary<string, string> g_Data;

		// Read again whenever the save folder changed.
		static Dictionary<string, string> Data
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PreviewLabsPlayerPrefs.json");
				if (path != g_Path)
				{
					g_Path = path;
					g_Data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return g_Data;
			}
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }

		public static string GetString(string key)
		{
			string value;
			return Data.TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value) { Data[key] = value; }

		public static void DeleteAll() { Data.Clear(); }

		public static void Flush()
		{
			string json = JsonSerializer.Serialize(Data);
			File.WriteAllText(g_Path, json);
		}
	}
}
