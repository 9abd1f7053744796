// Stand-in for UnityEngine.AudioListener: the global pause and volume (nothing is heard).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}
}
