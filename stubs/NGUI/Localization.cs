// Stand-in for NGUI's Localization: "key = value" language files, the current language (kept in PlayerPrefs
// "Language"), lookups and OnLocalize to every script; TryGet is the project's own addition.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization g_Instance;

	public TextAsset[] languages = new TextAsset[0];

	Dictionary<string, string> m_Dictionary = new Dictionary<string, string>();
	string m_Language;

	// The scene's Localization, else a new one kept across scenes.
	public static Localization instance
	{
		get
		{
			if (!g_Instance)
			{
				g_Instance = (Localization)FindObjectOfType(typeof(Localization));
				if (!g_Instance)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					g_Instance = go.AddComponent<Localization>();
				}
			}
			return g_Instance;
		}
	}

	// First read: the saved choice, else the first of languages, else English.
	public string currentLanguage
	{
		get
		{
			if (m_Language == null)
			{
				string saved = PlayerPrefs.GetString("Language", "");
				if (saved == "" || !Load(saved))
					Load(languages != null && languages.Length > 0 ? languages[0].name : "English");
			}
			return m_Language;
		}
		set
		{
			if (value != m_Language && !Load(value))
				Debug.LogWarning("Localization: no language file '" + value + "'");
		}
	}

	bool Load(string name)
	{
		TextAsset asset = null;
		if (languages != null)
			foreach (TextAsset a in languages)
				if (a && a.name == name)
					asset = a;
		if (!asset && !string.IsNullOrEmpty(name))
			asset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		if (!asset)
			return false;

		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		using (StringReader reader = new StringReader(asset.text))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				int eq = line.IndexOf('=');
				if (eq > 0 && !line.TrimStart().StartsWith("//"))
					dictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
		m_Dictionary = dictionary;
		m_Language = name;
		PlayerPrefs.SetString("Language", name);
		Engine.SendAll("OnLocalize", this);
		return true;
	}

	// The text for the key, or the key itself when the language has none.
	public string Get(string key)
	{
		string value;
		if (currentLanguage != null && key != null && m_Dictionary.TryGetValue(key, out value))
			return value;
		return key;
	}

	public static string TryGet(string key)
	{
		return instance.Get(key);
	}
}
