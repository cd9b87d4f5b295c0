// Stand-in for Unity's Animator and AnimatorStateInfo (engine stand-in: parameters and layer weights are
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
		List<float> m_LayerWeights = new List<float> { 1f };

		// The controller's layer count, as the scene sets it up.
		public int layerCount
		{
			get { return m_LayerWeights.Count; }
			set { while (m_LayerWeights.Count < value) m_LayerWeights.Add(0f); if (m_LayerWeights.Count > value) m_LayerWeights.RemoveRange(value, m_LayerWeights.Count - value); }
		}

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

		public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}
}
