/*
 * Resumes the paused intro animation whenever any key is down during OnGUI.
 */
using UnityEngine;

public class CommandIntro : Intro
{
    public override void Start ()
	{
		base.Start();
	}
    
    void OnGUI()
    {
        if (Input.anyKey)
        {
            Resume();
        }
    }
}
