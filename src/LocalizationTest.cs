/*
 * Sets the current language to the first localization asset whose name contains m_Language,
 * ignoring case, and logs the result.
 */
using UnityEngine;

public class LocalizationTest : MonoBehaviour
{
    public string m_Language;

	void Start () {
        // Language check
        foreach (TextAsset asset in Localization.instance.languages)
        {
            if(asset.name.ToUpper().Contains(m_Language.ToUpper()))
            {
              Localization.instance.currentLanguage = asset.name;
              break;
            }
        }

        Debug.Log ("Language -> " + Localization.instance.currentLanguage);
	}
}
