// Stand-in for UnityEngine.YieldInstruction: what a coroutine can yield and wait on until keepWaiting turns false.
namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool keepWaiting { get { return false; } }
	}
}
