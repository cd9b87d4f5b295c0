// Stand-in for Unity's Animator and AnimatorStateInfo (engine stand-in: parameters are
// stored and readable; there is no state machine, so no state is ever current; called members only).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public bool IsName(string name) { return false; }
	}

	public class Animator : Behaviour
	{
		// Value-type pairs, so a copied object starts with its own copy.
		List<KeyValuePair<string, object>> m_Params = new List<KeyValuePair<string, object>>();

		// The controller's layer count.
		public int layerCount = 1;

		void Set(string name, object value)
		{
			int i = m_Params.FindIndex(p => p.Key == name);
			if (i >= 0) m_Params[i] = new KeyValuePair<string, object>(name, value);
			else m_Params.Add(new KeyValuePair<string, object>(name, value));
		}

		T Get<T>(string name)
		{
			int i = m_Params.FindIndex(p => p.Key == name);
			return i >= 0 ? (T)m_Params[i].Value : default(T);
		}

		public void SetBool(string name, bool value) { Set(name, value); }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetInteger(string name, int value) { Set(name, value); }
		public int GetInteger(string name) { return Get<int>(name); }

		// Nothing is blended, so a layer's weight is not kept.
		public void SetLayerWeight(int layerIndex, float weight) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}
}
