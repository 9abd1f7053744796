// Stand-in for UnityEngine.RuntimePlatform (values as the engine numbers them).
namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
}
