// Stand-in for UnityEngine.WaitForSeconds: holds a coroutine until that much scaled time has passed.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly double m_End;

		public WaitForSeconds(float seconds) { m_End = Time.s_Time + seconds; }

		internal override bool keepWaiting { get { return Time.s_Time < m_End - 1e-5; } }
	}
}
