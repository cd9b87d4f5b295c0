using UnityEngine;

/// <summary>
/// One lazily made component per type: the first use of instance makes a GameObject named after
/// T, keeps it across scene loads and adds T to it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_instance;

	public static T instance {
		get {
			if (m_instance == null) {
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				m_instance = obj.AddComponent<T>();
			}
			return m_instance;
		}
	}
}
