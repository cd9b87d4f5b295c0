// Stand-in for Unity's AudioSource, AudioClip and AudioListener (engine stand-in: silent, holds its state; called members only).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Seconds; a placeholder clip lasts one second unless the scene says otherwise.
		public float length = 1f;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_StartTime;

		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;

		// True from Play until the clip has run its length (at this pitch), or for good when looping.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || clip == null) return false;
				return loop || pitch == 0f || Time.time - m_StartTime < clip.length / Mathf.Abs(pitch);
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.time;
		}

		// A one-shot plays over the source without taking its clip; nothing to hold.
		public void PlayOneShot(AudioClip clip) { }
	}
}
