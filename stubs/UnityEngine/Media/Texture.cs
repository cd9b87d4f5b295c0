// Stand-in for Unity's Texture, Texture2D and Sprite (engine stand-in: blank images of a size; called members only).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture { }

	public class Sprite : Object { }
}
