using UnityEngine;

/// <summary>
/// The fall after losing the ball to a tackle; the tackler picks the clip.
/// </summary>
public class AnimStateTackled : AnimStateOneShot
{
	public AnimStateTackled()
	{
		m_ID = (int)Character.AnimStateID.Tackled;
		m_AnimName = "Tackled_Hit";
		m_StripAnimMotion = true;
	}

	/// <summary>
	/// Set before the state is entered; it applies from the next Begin.
	/// </summary>
	public void SetAnimName(string animName)
	{
		m_AnimName = animName;
	}
}
