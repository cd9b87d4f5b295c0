// Stand-in for Unity's Camera and CameraClearFlags (engine stand-in: holds its settings and renders nothing; called members only).
namespace UnityEngine
{
	public enum CameraClearFlags { Depth = 3 }

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags;
		public int cullingMask = -1;
		public float depth;
		public float fov = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// The first enabled camera tagged "MainCamera" on an active object, else the first enabled one.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
	}
}
