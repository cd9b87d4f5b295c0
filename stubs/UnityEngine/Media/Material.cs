// Stand-in for Unity's Material (engine stand-in: holds its state; called members only).
namespace UnityEngine
{
	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}
}
