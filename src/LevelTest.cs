using UnityEngine;

/// <summary>
/// This behaviour is empty, so attaching it has no runtime effect.
/// </summary>
public class LevelTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
