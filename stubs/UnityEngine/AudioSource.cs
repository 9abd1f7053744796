// Stand-in for UnityEngine.AudioSource: records what plays and for how long; nothing is heard.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool m_Playing;
		float m_Time;

		public bool isPlaying { get { return m_Playing; } }

		public void Play()
		{
			m_Playing = clip != null;
			m_Time = 0f;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		// Plays over the current clip without changing it (nothing is heard).
		public void PlayOneShot(AudioClip clip) {}

		// A clip that does not loop ends once its length has played; a paused listener holds it.
		internal override void EngineUpdate(float dt)
		{
			if (!m_Playing || loop || AudioListener.pause)
				return;
			m_Time += dt;
			if (clip == null || m_Time >= clip.length)
				m_Playing = false;
		}
	}
}
