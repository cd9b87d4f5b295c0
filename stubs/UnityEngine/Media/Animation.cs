// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip
// (engine stand-in: states hold what was played; nothing moves; called members only).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float frameRate = 60f;
		public float length;
	}

	public class AnimationState
	{
		internal Animation m_Animation;

		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float speed = 1f;
		public float time;
		public float weight;

		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	public class Animation : Behaviour
	{
		List<AnimationState> m_States = new List<AnimationState>();

		// A copied object shares its template's state list at first; it gets states of its own.
		List<AnimationState> States
		{
			get
			{
				if (m_States.Count > 0 && !ReferenceEquals(m_States[0].m_Animation, this))
					m_States = m_States.ConvertAll(s => new AnimationState { m_Animation = this, name = s.name, clip = s.clip, enabled = s.enabled, speed = s.speed, time = s.time, weight = s.weight });
				return m_States;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) States.Add(s = new AnimationState { m_Animation = this, name = newName });
			s.clip = clip;
		}

		// Starts the named state from its beginning and stops the others; a name with no clip gets an empty one.
		public bool Play(string animation)
		{
			if (this[animation] == null) AddClip(new AnimationClip { name = animation }, animation);
			foreach (AnimationState s in States) s.enabled = false;
			AnimationState st = this[animation];
			st.enabled = true;
			st.time = 0f;
			st.weight = 1f;
			return true;
		}

		// Nothing advances time here, so a queued state starts at once only when nothing else plays.
		public AnimationState PlayQueued(string animation)
		{
			if (!States.Exists(s => s.enabled)) Play(animation);
			else if (this[animation] == null) AddClip(new AnimationClip { name = animation }, animation);
			return this[animation];
		}

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }
	}
}
