	using UnityEngine;

public class UILabelEnergyTime : MonoBehaviour {

	// Update is called once per frame
	void Update () 
	{
		System.TimeSpan timeDiff = Energy.g_TimeTillRecharge;
		// Hours are dropped, so 1:05:09 would read 05:09.
		GetComponent<UILabel>().text = timeDiff.Minutes.ToString("D2") + ":" + timeDiff.Seconds.ToString("D2");
	}
}
