// Stand-in for UnityEngine.AnimationState: the playback of one clip in an Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		public float time;
		public float speed = 1f;
		public bool enabled;
		public float weight;
		public WrapMode wrapMode;
		internal readonly AnimationClip clip;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public string name { get; }
		public float length { get { return clip.length; } }

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}

		internal void Stop()
		{
			enabled = false;
			time = 0f;
		}

		// Advances by dt * speed, sending the clip's events passed on the way to the animated object.
		internal void Advance(float dt, GameObject target)
		{
			float from = time, len = clip.length;
			time += dt * speed;
			// Only Loop wraps here: PingPong and ClampForever run to the end and stop like Once,
			// unlike Unity, which plays back and forth or holds the last frame.
			bool loop = wrapMode == WrapMode.Loop && len > 0f;
			float to = time;
			if (!loop)
				to = Mathf.Clamp(to, 0f, len);
			Fire(from, loop ? Mathf.Min(to, len) : to, target);
			if (loop)
			{
				for (; time > len; time -= len)
					Fire(0f, Mathf.Min(time - len, len), target);
			}
			else if (time >= len && speed > 0f || time <= 0f && speed < 0f)
				Stop();
		}

		void Fire(float from, float to, GameObject target)
		{
			foreach (AnimationEvent e in clip.events.ToArray())
			{
				bool passed = to > from ? e.time > from && e.time <= to || e.time == 0f && from == 0f
					: e.time < from && e.time >= to;
				if (passed && to != from)
					target.SendMessage(e.functionName);
			}
		}
	}
}
