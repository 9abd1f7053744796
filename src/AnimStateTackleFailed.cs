/*
 * One-shot failed-tackle clip with root motion stripped.
 */
using UnityEngine;

public class AnimStateTackleFailed : AnimStateOneShot
{
	public AnimStateTackleFailed()
	{
		m_ID = (int)Character.AnimStateID.TackleFailed;
		m_AnimName = "Tackle_Fail";
		m_StripAnimMotion = true;		
	}
}
