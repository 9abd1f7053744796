// Stand-in for UnityEngine.ParticleSystem: plays from when it comes on and is alive until its duration has passed.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// Host-set: seconds the system runs (particles' lifetime included), and whether it repeats.
		public float duration = 1f;
		public bool loop;
		float m_Time;

		public bool IsAlive()
		{
			return loop || m_Time < duration;
		}

		internal override void EngineUpdate(float dt)
		{
			m_Time += dt;
		}

		internal override void EngineOnCloned()
		{
			m_Time = 0f;
		}
	}
}
