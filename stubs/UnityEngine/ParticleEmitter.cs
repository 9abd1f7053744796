// Stand-in for UnityEngine.ParticleEmitter: records whether it emits and counts one-off bursts.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		// How many times Emit() was called (for the host and tests).
		public int emitCount;

		public void Emit()
		{
			emitCount++;
		}
	}
}
