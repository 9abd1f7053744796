// Stand-in for UnityEngine.AsyncOperation: a background load; a coroutine yielding it waits until it is done.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		internal override bool keepWaiting { get { return !m_Done; } }
	}
}
