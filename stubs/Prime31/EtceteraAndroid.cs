// Stand-in for Prime31's EtceteraAndroid (global namespace): local notifications kept in `scheduled` and printed,
// never shown.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public class Notification
	{
		public int id;
	}

	// The pending notifications, in order of scheduling.
	public static readonly List<Notification> scheduled = new List<Notification>();

	public static void checkForNotifications()
	{
		Debug.Log("Notifications pending: " + scheduled.Count);
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		// Ids keep rising across runs (the last one is kept in the save folder), as the device's do.
		string last = Path.Combine(Application.persistentDataPath, "NotificationId.txt");
		int id = (File.Exists(last) ? int.Parse(File.ReadAllText(last)) : 0) + 1;
		File.WriteAllText(last, id.ToString());
		Notification n = new Notification { id = id };
		scheduled.Add(n);
		Debug.Log("Notification scheduled: " + n.id + " in " + secondsFromNow + " s: " + title + " / " + subtitle + " / " + tickerText);
		return n.id;
	}

	public static void cancelNotification(int notificationId)
	{
		if (scheduled.RemoveAll(n => n.id == notificationId) > 0)
			Debug.Log("Notification cancelled: " + notificationId);
	}
}
