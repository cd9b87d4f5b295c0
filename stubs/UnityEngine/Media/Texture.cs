// Stand-in for Unity's Texture, Texture2D and Sprite (engine stand-in: blank images with no size; called members only).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get { return 0; } }
		public int height { get { return 0; } }
	}

	public class Texture2D : Texture { }

	public class Sprite : Object { }
}
