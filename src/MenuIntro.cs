/*
 * Shows colon-separated intro messages one at a time in the child label. Any key resumes the
 * paused animation.
 */
using UnityEngine;

public class MenuIntro : Intro
{
    private string[] m_IntroMessages;
    private int m_Current;
    private UILabel m_UIMessage;
	public string m_IntroMessage;

	public override void Start ()
	{
		base.Start();
        m_UIMessage = GetComponentInChildren<UILabel>();
        m_Current = 0;
        // For example, "Hello:Go" yields two messages, and "Hello" is shown first.
        m_IntroMessages = m_IntroMessage.Split(new char[] { ':' });
        m_UIMessage.text = m_IntroMessages[0];
    }
	
    void OnGUI()
    {
        if (Input.anyKey)
        {
            Resume();
        }
    }
    
    public void ShowNextMessage()
    {
        // Each call moves to the next segment, so with "Hello:Go" the first call shows "Go".
        ++m_Current;
        m_UIMessage.text = m_IntroMessages[m_Current];
    }
}
