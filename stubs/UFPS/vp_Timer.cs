// Replaces the UFPS asset's vp_Timer (written from this repo's callers: called members only).
// vp_Timer.In(delay, callback) runs the callback once after delay seconds of game time, unless
// Cancel() comes first. The waiting is a coroutine on a hidden object of the current scene, so
// timers of a scene end with it.
using System.Collections;
using UnityEngine;

public class vp_Timer
{
	public delegate void Callback();

	static vp_TimerRunner s_Runner;

	bool m_Cancelled;

	public static vp_Timer In(float delay, Callback callback)
	{
		if (s_Runner == null)
		{
			s_Runner = new GameObject("vp_Timers").AddComponent<vp_TimerRunner>();
		}
		vp_Timer timer = new vp_Timer();
		s_Runner.StartCoroutine(timer.Run(delay, callback));
		return timer;
	}

	public void Cancel()
	{
		m_Cancelled = true;
	}

	IEnumerator Run(float delay, Callback callback)
	{
		yield return new WaitForSeconds(delay);
		if (!m_Cancelled)
		{
			callback();
		}
	}
}

// The hidden object whose coroutines wait for the timers.
public class vp_TimerRunner : MonoBehaviour
{
}
