// Stand-in for Unity's immediate-mode GUI (engine stand-in: keeps the colour, draws nothing; called members only).
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image) { }
	}
}
