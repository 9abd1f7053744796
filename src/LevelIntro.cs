/*
 * Waits three seconds after starting, then asks the game manager to load the next level.
 */
using UnityEngine;
using System.Collections;

public class LevelIntro : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(3.0f);
		FBGameManager.instance.LoadNextLevel();
	}
}
