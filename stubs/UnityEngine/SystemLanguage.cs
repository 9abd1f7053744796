// Stand-in for UnityEngine.SystemLanguage (values as the engine numbers them).
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Spanish = 34
	}
}
