// Stand-in for Unity's Random (engine stand-in: plain, called members only; backed by System.Random).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		// Inclusive of both ends.
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		// Exclusive of max.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
