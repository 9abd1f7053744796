using UnityEngine;

/// <summary>
/// Base class for intro animations that can be paused and resumed.
/// </summary>
public class Intro : MonoBehaviour
{
	protected bool m_IsDone;

	public bool isDone
	{
		get	{ return m_IsDone; }
	}

	protected Animation m_Animation;

    /// <summary>
    /// Stops the animation and disables child widgets, so nothing shows until StartAnimation; needs
    /// an Animation component on the same object.
    /// </summary>
    public virtual void Start()
    {
		m_IsDone = false;
        m_Animation = GetComponent<Animation>();
        m_Animation.playAutomatically = false;
        m_Animation.Stop();
		
		// Ensure the children won't show on their own.
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			widget.enabled = false;
		}
    }

    public virtual void StartAnimation()
    {
		// Ensure the children will show on their own.
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			widget.enabled = true;
		}
        m_Animation.Play();
	}

	public virtual void Resume()
	{
        // Speed 1 resumes, and 0 in PauseAnimation freezes, every state without resetting its
        // time.
        foreach (AnimationState state in m_Animation)
        {
            state.speed = 1;
        }
	}
    
    public virtual void AnimationDone()
    {
		m_IsDone = true;
        // Deactivates the whole object, children included.
        gameObject.SetActiveRecursively(false);
    }

	public virtual void PauseAnimation()
	{
        foreach (AnimationState state in m_Animation)
        {
            state.speed = 0;
        }
	}
}
