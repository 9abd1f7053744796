using UnityEngine;

public class EndAreaIntro : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void EndScene()
	{
        // The level is recorded as completed before the next one loads.
        FBGameManager.instance.LevelCompleted();
		FBGameManager.instance.LoadNextLevel();
	}
}
