/*
 * Swaps the default fonts to the Chinese font when the language name contains Chinese, and clears
 * the swap otherwise and on destroy.
 */
using UnityEngine;

public class LocalizationFont : MonoBehaviour {
	public UIFont[] m_DefaultFonts;
	public UIFont 	m_ChineseFont;

	void OnLocalize(Localization loc) {
		UIFont font = null;
		if (loc.currentLanguage.Contains("Chinese")) {
			font = m_ChineseFont;
		}

		foreach (UIFont f in m_DefaultFonts) {
			f.replacement = font;
		}
	}

	void OnDestroy() {
		foreach (UIFont f in m_DefaultFonts) {
			f.replacement = null;
		}
	}
}
