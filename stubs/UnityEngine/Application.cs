// Stand-in for UnityEngine.Application: scenes built by the host's registered builders, paths, platform, URLs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		static int s_Pending = -1;
		static bool s_Loading, s_Started;

		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; }
		public static bool isLoadingLevel { get { return s_Loading || s_Pending >= 0; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// Host: the builder of a scene; its index is the order of registration (registering a name again replaces it).
		public static void RegisterScene(string name, Action build)
		{
			int i = s_Scenes.FindIndex(s => s.Key == name);
			if (i >= 0)
				s_Scenes[i] = new KeyValuePair<string, Action>(name, build);
			else
				s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		// From the setting GAME_SAVE_DIR, else the folder "save" in the current directory; created when missing.
		public static string persistentDataPath
		{
			get
			{
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") is string s && s != "" ? s : "save");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(Path.GetDirectoryName(persistentDataPath), "StreamingAssets"); }
		}

		public static void LoadLevel(string name)
		{
			int i = s_Scenes.FindIndex(s => s.Key == name);
			if (i < 0)
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded: no scene of that name was registered.");
			LoadLevel(i);
		}

		// At the end of the current frame, or at once outside a frame.
		public static void LoadLevel(int index)
		{
			s_Pending = index;
			if (!Engine.s_InFrame)
				RunPendingLoad();
		}

		public static void LoadLevelAsync(string levelName) { LoadLevel(levelName); }

		internal static void RunPendingLoad()
		{
			while (s_Pending >= 0 && !s_Loading)
			{
				int index = s_Pending;
				s_Pending = -1;
				s_Loading = true;
				try
				{
					Load(index);
				}
				finally
				{
					s_Loading = false;
				}
			}
		}

		static void Load(int index)
		{
			foreach (GameObject go in Engine.s_Objects.ToArray())
				if (go.transform.m_Parent is null && !go.m_Keep && !go.m_Destroyed)
					Engine.DestroyNow(go);
			loadedLevel = index;
			loadedLevelName = s_Scenes[index].Key;
			Engine.s_Suspend++;
			try
			{
				s_Scenes[index].Value();
			}
			catch (Exception e)
			{
				Engine.Report(e);
			}
			finally
			{
				Engine.s_Suspend--;
			}
			foreach (GameObject go in Engine.s_Objects.ToArray())
				if (go.transform.m_Parent is null)
					Engine.RefreshTree(go);
			// The first scene of a run is not "loaded" later: it gets no OnLevelWasLoaded, as in the engine.
			if (s_Started)
				Engine.SendAll("OnLevelWasLoaded", index);
			s_Started = true;
			Engine.DestroyDue();
		}

		internal static void Reset()
		{
			s_Pending = -1;
			s_Loading = s_Started = false;
			loadedLevel = 0;
			loadedLevelName = "";
			systemLanguage = SystemLanguage.English;
		}

		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename),
				Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}
}
