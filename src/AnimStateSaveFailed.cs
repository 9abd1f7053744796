/*
 * One-shot save clip that never takes the ball, chosen by the current save command the same way as
 * a successful save.
 */
using UnityEngine;

public class AnimStateSaveFailed : AnimStateOneShot
{		
	public AnimStateSaveFailed()
	{		
		m_ID = (int)Character.AnimStateID.SaveFailed;
		m_AnimName = "Save_Up";
	}
	public override void Begin()
	{
        Player p = animSystem.character as Player;
        if (p)
        {
            CommandSave cs = p.currentCommand as CommandSave;
            if (cs)
            {
                m_AnimName = cs.GetAnimToPlay();
            }
        }

		m_StripAnimMotion = true;
		m_BlendTime = 0.1f;
		base.Begin();
	}
}
