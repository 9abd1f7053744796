// Stand-in for UnityEngine.WrapMode: what an animation state does at the end of its clip.
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
}
