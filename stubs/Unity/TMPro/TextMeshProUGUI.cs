// Stand-in for TextMesh Pro (TMPro.TextMeshProUGUI): the text, colour and font material of a UI text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public Material fontSharedMaterial;
    }
}
