/*
 * At start, picks the first localization asset whose name contains the system language, or the
 * forced language when one is set.
 */
using UnityEngine;

public class LocalizationLanguage : MonoBehaviour {

	public string m_ForceLanguage;

	// Use this for initialization
	void Start () {
		string language = Application.systemLanguage.ToString();

        Debug.Log(string.Format("System Language is set to '{0}'", language));

		if (!string.IsNullOrEmpty(m_ForceLanguage)) {
			language = m_ForceLanguage;
			Debug.Log(string.Format("Forcing language to '{0}'", language));
		}

        // Language check
        foreach (TextAsset asset in Localization.instance.languages)
        {
			// This is a case-insensitive substring test, so English matches an asset named
			// English_US; with no match the current language stays unchanged.
			if (asset.name.ToUpper().Contains(language.ToUpper())) {	
                Localization.instance.currentLanguage = asset.name;
                break;
            }
        }

        Debug.Log ("Language -> System: " + Application.systemLanguage + 
                   ", NGUI: " + Localization.instance.currentLanguage);
	}
}
