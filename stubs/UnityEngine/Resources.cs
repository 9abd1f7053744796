// Stand-in for UnityEngine.Resources: files under Resources/ next to the build, else objects the host registered.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();

		// Host: a prefab stand-in for a path. A GameObject leaves the scene and becomes an asset, as a prefab is.
		public static void Register(string path, Object asset)
		{
			s_Registered[path] = asset;
			if (asset is GameObject go)
				Engine.MakeAsset(go);
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			Object found = null;
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir))
					if (Path.GetFileName(f) == file || Path.GetFileNameWithoutExtension(f) == file)
					{
						found = new TextAsset(file, File.ReadAllBytes(f));
						break;
					}
			if (found is null)
				s_Registered.TryGetValue(path, out found);
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}
	}
}
