/*
 * Plays an intro that shows a card's front texture and swaps it to the back on the first flip. Any
 * key resumes a paused animation, and finishing the intro starts the main camera's animation.
 * Start hides the exit button, which loads the menu.
 */
using UnityEngine;

public class AreaIntro : Intro
{
	private int m_Frame;
	private UITexture m_Card;
	public Texture m_Front;
	public Texture m_Back;
	public GameObject m_Exit;

	public override void Start ()
	{
		base.Start();
		// Restores normal time so the intro animation runs.
		Time.timeScale = 1;
		
		m_Frame = 0;
		m_Card = GameObject.Find("Card").GetComponent<UITexture>();
		m_Card.material.mainTexture = m_Front;
		
		FBButtonAction action = m_Exit.GetComponent<FBButtonAction>();
		action.action = delegate {
			FBGameManager.instance.LoadMenu(string.Empty, true, false);
		};
		m_Exit.SetActiveRecursively(false);

		StartAnimation();
	}
    
    void OnGUI()
    {
        if (Input.anyKey)
        {
            Resume();
        }
    }
	
	public void Flip()
	{
		m_Frame++;
		// Only the first flip swaps the texture; later calls just increment the counter.
		if (m_Frame == 1)
		{
			m_Card.material.mainTexture = m_Back;
		}
	}
	
	public override void AnimationDone()
	{
		base.AnimationDone();
        Camera.main.GetComponent<Animation>().Play();
	}
}
