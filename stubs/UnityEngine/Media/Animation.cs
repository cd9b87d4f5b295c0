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
		readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) m_States.Add(s = new AnimationState { name = newName });
			s.clip = clip;
		}

		// Starts the named state from its beginning and stops the others; a name with no clip gets an empty one.
		public bool Play(string animation)
		{
			if (this[animation] == null) AddClip(new AnimationClip { name = animation }, animation);
			foreach (AnimationState s in m_States) s.enabled = false;
			AnimationState st = this[animation];
			st.enabled = true;
			st.time = 0f;
			st.weight = 1f;
			return true;
		}

		// Nothing advances time here, so a queued state starts at once only when nothing else plays.
		public AnimationState PlayQueued(string animation)
		{
			if (!m_States.Exists(s => s.enabled)) Play(animation);
			else if (this[animation] == null) AddClip(new AnimationClip { name = animation }, animation);
			return this[animation];
		}

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
	}
}
