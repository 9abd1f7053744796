using UnityEngine;

/// <summary>
/// Handle hardware aspects. Including vibrations.
/// </summary>
public class Hardware : MonoBehaviour
{
	// Don't destroy when loading scenes.
	// Use this in your level loading scene, or elsewhere where you need
	// access to global information.
	private static bool m_VibrateCached;
	private static bool m_AudioCached; 
	private static Hardware m_Instance;
	 
	private static bool m_VibrateOn = true;
    private static bool m_AudioOn = true;
	/// <summary>
	/// The first read loads from PlayerPrefs and caches the value; writes go to both prefs and the
	/// cache.
	/// </summary>
	public static bool vibrateOn
	{
		get { return GetBoolFromPrefs("Vibrate", ref m_VibrateOn, ref m_VibrateCached); }
		set { PlayerPrefs.SetInt("Vibrate", value ? 1 : 0); m_VibrateOn = value; }
	}
	
    public static bool audioOn
    {
        get { return GetBoolFromPrefs("Audio", ref m_AudioOn, ref m_AudioCached); }
        set
        {
            PlayerPrefs.SetInt("Audio", value ? 1 : 0);
            m_AudioOn = value;
            // Turning audio off both pauses the listener and zeroes its volume; turning it on
            // undoes both.
            AudioListener.pause = !value;
            AudioListener.volume = value ? 1 : 0;
        }
    }

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(this);
        }
        else 
        {
            // Later copies remove their whole game object, so one instance survives scene loads.
            Object.Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Called after Start of all other scripts.
    /// This is goo because this component can't access prefs before Awake()
    /// is ran.
    /// </summary>
	void Start ()
    {
		Restore();
	}

	/// <summary>
	/// Settings are applied again after each scene load.
	/// </summary>
	void OnLevelWasLoaded()
    {
		Restore();
    }
	
	void OnDestroy() 
	{  
	    if(m_Instance == this) 
		{
		    m_Instance = null;
            // Only the surviving instance flushes prefs to disk.
            PlayerPrefs.Save();
		}
	}
	
	public static void Restore() 
	{
        Debug.Log("Restoring audio");
        // Assigning the value to itself runs the setter, so the stored setting reaches the
        // AudioListener.
        audioOn = audioOn;
	}
	
	// Try vibrating.
	public static void Vibrate()
	{
		if (vibrateOn)
		{
			Handheld.Vibrate();	
		}
	}
	
	public static void ToggleVibrate()
	{
		vibrateOn = !vibrateOn;
	}
	
	public static void ToggleAudio()
	{
        audioOn = !audioOn;
	}
	
	public static void ToggleKey(string key)
	{
		// Only the exact keys "Audio" and "Vibrate" act; others are ignored here, and GetKey
		// returns false for them.
		if (key == "Audio")
		{
			audioOn = !audioOn;
		}
		if (key == "Vibrate")
		{
			vibrateOn = !vibrateOn;
		}
	}
	
	public static bool GetKey(string key)
	{
		if (key == "Audio")
		{
			return audioOn;
		}
		if (key == "Vibrate")
		{
			return vibrateOn;
		}
		return false;
	}
	
	// Set device's volume level.
	public static bool SetVolume(float volume)
	{
		// While audio is off, the volume is left at zero.
		if (audioOn)
		{
			AudioListener.volume = volume;
		}
		return false;
	}
	
	// Example static function that uses the
	// cache flag to prevent redundant preference file
	// access.
	private static bool GetBoolFromPrefs(string prefsKey, ref bool val, ref bool cacheFlag)
	{
		// A missing key reads as true and is written as 1.
		if (!cacheFlag) 
		{
			// Get value from prefs, default is true
			cacheFlag = true;
			if (PlayerPrefs.HasKey(prefsKey))
			{
                val = (PlayerPrefs.GetInt(prefsKey) != 0);
            }
            else
            {
                val = true;
                PlayerPrefs.SetInt(prefsKey, 1);
            }
		}	
		return val;
	}
}
