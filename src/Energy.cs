/*
 * Tracks a static energy count of up to 8 that refills one unit every 1800 seconds, timed from
 * g_TimeStamp. Init restores the count and the stamp from PlayerPrefs and credits charges earned
 * while the app was away. Save writes them back on pause and quit, and a notification for full
 * energy is scheduled at the same time. Update adds a charge once the interval has passed. Use and
 * RechargeFull both go through Recharge, which clamps the count and raises g_OnChange. With the
 * infinite purchase, Use does nothing and g_HasEnergy is always true.
 */
using System;
using UnityEngine;

public class Energy : MonoBehaviour
{
	private const int g_RechargeEvery = 1800; // seconds
	public const int g_Max = 8;

	public static event Action g_OnChange;
	public static int g_Current { get; private set; }
	public static bool g_HasEnergy { get { return g_Current > 0 || isInfinite; } }

	private static DateTime g_TimeStamp;
	/// <summary>
	/// Counts down from 1801 seconds rather than 1800, which matches the time per charge in
	/// ScheduleNotification.
	/// </summary>
	public static TimeSpan g_TimeTillRecharge { get { var dt = DateTime.UtcNow.Subtract(g_TimeStamp); return TimeSpan.FromSeconds(1801) - dt;	} }
	public static int g_ElapsedSeconds { get { var dt = DateTime.UtcNow.Subtract(g_TimeStamp); return Convert.ToInt32(Math.Floor(dt.TotalSeconds)); } }
	public static bool isInfinite { get { var inv = Inventory.instance; return inv != null && inv.IsPurchased(Inventory.StoreItem.SoccerMoves_InfinityDrink); } }

	public static int g_NumTimesEnergyDepleted { get; set; }

	public static bool g_InfiniteEnergyOffered { get; set; }

	private static bool g_Initialsed = false;
	private bool m_Paused = false;

	// Use this for initialization
	void Awake()
	{
		// The static state is restored once per process, not once per instance.
		if (!g_Initialsed)
		{
			Init();
			g_Initialsed = true;
		}
	}

	void OnApplicationPause(bool paused)
	{
		// This guard stops repeated callbacks with the same value from reloading or saving again.
		if (m_Paused != paused)
		{
			if (!paused)
			{
				Init();
				CancelNotification();
			}
			else
			{
				Save();
				ScheduleNotification();
			}

			m_Paused = paused;
		}
	}

	void OnApplicationQuit()
	{
		Save();
		ScheduleNotification();
	}
	 
	void Init()
	{
		if (!isInfinite && PlayerPrefs.HasKey("EnergyTimeStamp"))
		{
			// Recharge energy depending on when they last played
			g_Current = PlayerPrefs.GetInt("Energy");

			string ts = PlayerPrefs.GetString("EnergyTimeStamp");
			// A stamp that cannot be parsed falls back to full energy from now.
			if (DateTime.TryParse(ts, out g_TimeStamp))
			{
				// Apply the charges earned while away
				int elapsed = g_ElapsedSeconds;
				// Example: 4000 s away gives 2 charges with 400 s left over. Recharge resets the
				// stamp to now, then the stamp is moved back 400 s, so the next charge comes in
				// 1400 s.
				int chargesToApply = elapsed / g_RechargeEvery;
				Recharge(chargesToApply, true);

				// Update timer
				int timeTillRecharge = elapsed - chargesToApply * g_RechargeEvery;
				g_TimeStamp = g_TimeStamp.AddSeconds(-timeTillRecharge);
			}
			else
			{
				g_Current = g_Max;
				g_TimeStamp = DateTime.UtcNow;
			}

			g_NumTimesEnergyDepleted = PlayerPrefs.GetInt("NumTimesEnergyDepleted");
			g_InfiniteEnergyOffered = PlayerPrefs.GetInt("InfiniteEnergyOffered") != 0;
		}
		else
		{
			// Start with full energy
			g_Current = g_Max;
			g_TimeStamp = DateTime.UtcNow;
		}
	}

	void Save()
	{
		PlayerPrefs.SetInt("Energy", g_Current);
		PlayerPrefs.SetString("EnergyTimeStamp", g_TimeStamp.ToString());
		PlayerPrefs.SetInt("NumTimesEnergyDepleted", g_NumTimesEnergyDepleted);
		PlayerPrefs.SetInt("InfiniteEnergyOffered", g_InfiniteEnergyOffered ? 1 : 0);

		FBGameManager.instance.SaveMd5();
	}

	void CancelNotification()
	{
		string energyTitle = Localization.TryGet("Notification_Week_2_Title");
		string energyLabel = Localization.TryGet("Notification_Update_02");

		Notifications.CancelNotification("notifcation_energyfull", energyTitle, energyLabel);
	}

	void ScheduleNotification()
	{
		if (g_Current < g_Max)
		{
			var elapsed = DateTime.UtcNow.Subtract(g_TimeStamp);

			// Schedule event for when energy is full
			int chargesNeeded = g_Max - g_Current;
			// Example: at 5 of 8, 3 charges are needed, which is 5403 s minus the time already
			// elapsed on the current charge.
			int secondsTillFull = (g_RechargeEvery + 1) * chargesNeeded;
			var timeTillFull = TimeSpan.FromSeconds(secondsTillFull) - elapsed;

			string energyTitle = Localization.TryGet("Notification_Week_2_Title");
			string energyLabel = Localization.TryGet("Notification_Update_02");

			Notifications.RefreshNotification("notifcation_energyfull", timeTillFull, energyTitle, energyLabel, energyLabel);
		}
	}

	public static void ResetToZero()
	{
		g_Current = 0;
		// Only the count and the stamp are written, not the other saved fields.
		g_TimeStamp = DateTime.UtcNow;

		PlayerPrefs.SetInt("Energy", g_Current);
		PlayerPrefs.SetString("EnergyTimeStamp", g_TimeStamp.ToString());
	}

	void Update()
	{
		// Check for regeneration
		if(g_Current < g_Max)
		{
			// The elapsed time must be strictly more than 1800 s; Recharge resets the stamp, so
			// the next charge counts from here.
			if (g_ElapsedSeconds > g_RechargeEvery)
			{
				Recharge();
			}
		}
		else
		{
			// Keep time stamp fresh while full
			g_TimeStamp = DateTime.UtcNow;
		}
	}

	public static void Recharge(int amount = 1, bool resetTimeStep = true)
	{
		g_Current += amount;
		// Clamped to 0..8; g_OnChange still fires even when the clamp leaves the value unchanged.
		g_Current = Mathf.Clamp(g_Current, 0, g_Max);

		if (resetTimeStep)
		{
			g_TimeStamp = DateTime.UtcNow;
		}

		if (g_OnChange != null)
		{
			g_OnChange();
		}
	}

	public static void RechargeFull()
	{
		int rechargeAmount = g_Max - g_Current;
		if (rechargeAmount > 0)
		{
			Recharge(rechargeAmount);
		}
	}

	public static void Use()
	{
		if (!isInfinite && g_Current > 0)
		{
			// The stamp is kept, so a charge already counting down keeps its progress; when energy
			// is full, Update has kept the stamp current, so the countdown starts now.
			Recharge(-1, false);
		}
	}

}
