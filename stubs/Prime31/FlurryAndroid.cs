// Stand-in for Prime31's FlurryAndroid (global namespace): analytics printed, never sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	static void Write(string line)
	{
		Debug.Log("Flurry: " + line);
	}

	public static void setUserID(string userId) { Write("user " + userId); }

	/// <summary>
	/// The key and flags are ignored here; Flurry opens its session with the key.
	/// </summary>
	public static void onStartSession(string apiKey, bool a, bool b, bool c) { Write("session started"); }

	public static void logEvent(string eventName, bool isTimed) { Write(eventName + (isTimed ? " (timed)" : "")); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Write(eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}" + (isTimed ? " (timed)" : ""));
	}

	public static void endTimedEvent(string eventName) { Write(eventName + " ended"); }
}
