/*
 * Tackle clip whose TakeBall tackles whoever holds the ball.
 */
using UnityEngine;

public class AnimStateTackle : AnimStateTakeBall
{
	public AnimStateTackle()
	{
		m_ID = (int)Character.AnimStateID.Tackle;
		m_AnimName = "Tackle";	
	}
	
	protected override void TakeBall()
	{
		Character c = Ball.instance.GetAttachedCharacter();
		if(c == null)
		{
			// A loose ball during a pass means the pass receiver is tackled instead, and the
			// command's pass target is cleared once used.
			Player p = Ball.instance.lastBallCarier;
			if(p != null && p.currentCommand is CommandPass)
			{
				var cp = p.currentCommand as CommandPass;
				c = cp.passTarget;
				cp.passTarget = null;		
			}
		}
		
		if(c != null)
		{					
			animSystem.character.Tackle(c, true);
		}
		else
			Debug.LogWarning("Trying to tackle someone that doesn't have the ball!");
	}
}
