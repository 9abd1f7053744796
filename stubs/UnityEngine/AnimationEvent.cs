// Stand-in for UnityEngine.AnimationEvent: a message sent to the animated object when playback passes time.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}
}
