/*
 * The extended idle clip, played once when Idle's timer runs out, then back to Idle.
 */
using UnityEngine;

public class AnimStateExtendedIdle : AnimStateOneShot
{
	public AnimStateExtendedIdle()
	{
		m_ID = (int)Character.AnimStateID.ExtendedIdle;
		m_AnimName = "Idle_Extended";
	}
}
