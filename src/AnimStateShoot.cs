using UnityEngine;

/// <summary>
/// The shot: a kick aimed at the goal.
/// </summary>
public class AnimStateShoot : AnimStatePass
{
	public AnimStateShoot()
	{
		m_ID = (int)Character.AnimStateID.Shoot;
		m_AnimName = "Shoot";
		m_KickTime = 0.33f;
	}

	public override void Begin()
	{
		// Without a goal the target is the shooter's own spot, so it does not turn.
		Character character = animSystem.character;
		target = character.goal != null ? character.goal.transform.position : character.position;
		base.Begin();
	}
}
