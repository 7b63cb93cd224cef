// Stand-in for Unity UI (uGUI): Text and Image components holding their text and colour.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
