// Stand-in for Unity's uGUI (UnityEngine.UI) Text, InputField and Image (engine stand-in: plain, called members only;
// they hold their values and draw nothing).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
