using UnityEngine;

/// <summary>
/// A one-shot with a left and a right clip, named after the base name: "Dribble_Left".
/// </summary>
public class AnimStateSided : AnimStateOneShot
{
	private string m_BaseAnimName;

	public AnimStateSided(Character.AnimStateID id, string baseAnimName) : base(id, baseAnimName)
	{
		m_BaseAnimName = baseAnimName;
		SetSide("Right");
	}

	/// <summary>
	/// "Left" or "Right"; it applies from the next Begin.
	/// </summary>
	public void SetSide(string side)
	{
		m_AnimName = m_BaseAnimName + "_" + side;
	}
}
