// Replaces the UFPS asset's vp_SmoothRandom (written from this repo's callers: called members only).
using UnityEngine;

public static class vp_SmoothRandom
{
	// A vector that wanders smoothly over game time within -1..1 on each axis, centred on zero; speed
	// scales how fast it wanders. Each axis sums two sines of unrelated frequencies, so the motion
	// does not visibly repeat.
	public static Vector3 GetVector3Centered(float speed)
	{
		float t = Time.time * speed;
		return new Vector3(Wave(t, 0f), Wave(t, 1.7f), Wave(t, 3.9f));
	}

	static float Wave(float t, float phase)
	{
		return (Mathf.Sin(t * 1.13f + phase) + Mathf.Sin(t * 2.71f + phase * 2.3f)) * 0.5f;
	}
}
