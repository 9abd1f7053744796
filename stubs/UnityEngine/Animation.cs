// Stand-in for UnityEngine.Animation: named states over placeholder clips that advance with time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		public bool playAutomatically = true;
		// The default clip: the first one added unless set.
		public AnimationClip clip;
		List<AnimationState> m_States = new List<AnimationState>();
		int m_LastFrame = int.MinValue;

		// Adds (or replaces) the state called name.
		public void AddClip(AnimationClip clip, string name)
		{
			m_States.RemoveAll(s => s.name == name);
			m_States.Add(new AnimationState(clip, name));
			if (this.clip == null)
				this.clip = clip;
		}

		// A name with no clip gets a blank placeholder clip (missing art).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state = m_States.Find(s => s.name == name);
				if (state != null)
					return state;
				AnimationClip blank = new AnimationClip();
				blank.name = name;
				AddClip(blank, name);
				return m_States[m_States.Count - 1];
			}
		}

		public bool isPlaying
		{
			get { return m_States.Exists(s => s.enabled); }
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.GetEnumerator();
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			AnimationState state = m_States.Find(s => s.clip == clip);
			return Play(state != null ? state.name : clip.name);
		}

		// Stops the other states; a state already playing carries on from its time.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState other in m_States)
				if (other != state)
					other.Stop();
			state.enabled = true;
			return true;
		}

		// No poses to blend, so the switch is immediate.
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in m_States)
				state.Stop();
		}

		public void Rewind()
		{
			foreach (AnimationState state in m_States)
				state.time = 0f;
		}

		// Placeholder clips have no curves, so there is no pose to apply.
		public void Sample()
		{
		}

		// Plays the default clip when the component comes on (it was not updated last frame).
		internal override void EngineUpdate(float dt)
		{
			bool switchedOn = m_LastFrame != Time.frameCount - 1;
			m_LastFrame = Time.frameCount;
			if (switchedOn && playAutomatically && !isPlaying)
				Play();
			foreach (AnimationState state in m_States.ToArray())
				if (state.enabled)
					state.Advance(dt, gameObject);
		}

		internal override void EngineOnCloned()
		{
			m_States = m_States.ConvertAll(s => s.Copy());
			m_LastFrame = int.MinValue;
		}
	}
}
