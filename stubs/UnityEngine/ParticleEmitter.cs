// Stand-in for UnityEngine.ParticleEmitter: records whether it emits; a one-off burst shows nothing.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;

		public void Emit() {}
	}
}
