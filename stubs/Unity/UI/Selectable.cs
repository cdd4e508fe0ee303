// Stand-in for Unity UI (UnityEngine.UI.Selectable, Button, ScrollRect): the state the game sets on its controls.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>
        /// This is a plain field; in Unity the property scrolls the content.
        /// </summary>
        public float verticalNormalizedPosition;
    }
}
