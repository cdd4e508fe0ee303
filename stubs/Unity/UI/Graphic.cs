// Stand-in for Unity UI (UnityEngine.UI.Graphic, Image): the colour and sprite of a UI element; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
