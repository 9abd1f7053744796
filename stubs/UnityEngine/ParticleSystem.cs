// Stand-in for UnityEngine.ParticleSystem: plays from when it comes on and is alive until its duration has passed.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// Seconds the system runs (particles' lifetime included).
		public float duration = 1f;
		float m_Time;

		public bool IsAlive()
		{
			return m_Time < duration;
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
