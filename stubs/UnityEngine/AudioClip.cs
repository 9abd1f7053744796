// Stand-in for UnityEngine.AudioClip: a placeholder sound with a length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}
}
