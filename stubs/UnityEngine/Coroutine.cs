// Stand-in for UnityEngine.Coroutine: a running routine; yielding it waits until it ends.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal string m_Name;
		internal bool m_Done;
		readonly IEnumerator m_Routine;
		YieldInstruction m_Wait;
		Coroutine m_Waiter;
		internal int m_Frame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
		}

		internal override bool keepWaiting { get { return !m_Done; } }

		// One step: up to the next yield, unless what it yielded last is still waiting.
		internal void Resume()
		{
			if (m_Done || m_Wait != null && m_Wait.keepWaiting)
				return;
			m_Wait = null;
			m_Frame = Time.frameCount;
			bool more;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Engine.Report(e);
				more = false;
			}
			if (!more || m_Done)
			{
				m_Done = true;
				// Whoever waits on this routine goes on at once.
				Coroutine waiter = m_Waiter;
				m_Waiter = null;
				if (waiter is not null && waiter.m_Wait == this)
					waiter.Resume();
				return;
			}
			object current = m_Routine.Current;
			if (current is Coroutine c && !c.m_Done)
				c.m_Waiter = this;
			m_Wait = current as YieldInstruction;
		}
	}
}
