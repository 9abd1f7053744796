// Stand-in for NGUI's UILocalize: sets its UILabel's text from the key on start and on every language change.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	// Empty: the label's own text at start is the key.
	public string key;

	bool m_Started;

	void Start()
	{
		m_Started = true;
		Localize();
	}

	void OnLocalize(Localization loc)
	{
		if (m_Started)
			Localize();
	}

	void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (!label)
			return;
		if (string.IsNullOrEmpty(key))
			key = label.text;
		label.text = Localization.instance.Get(key);
	}
}
