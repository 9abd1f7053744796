/*
 * Each time the app resumes, four Android local notifications are rescheduled with localized
 * texts. Any earlier one of the same type is cancelled using the id kept in PlayerPrefs under the
 * type name, and the new schedule's id is stored there.
 */
using UnityEngine;
using System;

public class Notifications : MonoBehaviour
{
	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			RefreshAllNotifications();
		}
	}

	void RefreshAllNotifications()
	{
		EtceteraAndroid.checkForNotifications();

		// Delays count in days from now; for example, 2 days is 172800 seconds. Each resume
		// restarts all four delays.
		RefreshNotification("comeback_notification_w2", new TimeSpan(2, 0, 0, 0, 0),  Localization.TryGet("Notification_Week_2_Title"), Localization.TryGet("Notification_Week_2_Text"), Localization.TryGet("Notification_Week_2_Scroller"));
		RefreshNotification("comeback_notification_w3", new TimeSpan(5, 0, 0, 0, 0),  Localization.TryGet("Notification_Week_3_Title"), Localization.TryGet("Notification_Week_3_Text"), Localization.TryGet("Notification_Week_3_Scroller"));
		RefreshNotification("comeback_notification_w4", new TimeSpan(8, 0, 0, 0, 0),  Localization.TryGet("Notification_Week_4_Title"), Localization.TryGet("Notification_Week_4_Text"), Localization.TryGet("Notification_Week_4_Scroller"));
		RefreshNotification("comeback_notification_w6", new TimeSpan(14,0, 0, 0, 0),  Localization.TryGet("Notification_Week_6_Title"), Localization.TryGet("Notification_Week_6_Text"), Localization.TryGet("Notification_Week_6_Scroller"));
	}

	public static void RefreshNotification(string type, TimeSpan time, string title, string subtitle, string ticker)
	{
		CancelNotification(type, title, subtitle);
		Debug.Log("Setting notification "+type);
		PlayerPrefs.SetInt(type, EtceteraAndroid.scheduleNotification((long)time.TotalSeconds, title, subtitle, ticker, string.Empty));
	}
	
	/// <summary>
	/// Does nothing for a type with no stored id, such as before its first schedule.
	/// </summary>
	public static void CancelNotification(string type, string title, string subtitle)
	{
		if (PlayerPrefs.HasKey(type))
		{
			Debug.Log("Canceling notification "+type);
			EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt(type));
		}
	}
}
