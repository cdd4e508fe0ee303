// Stand-in for Unity UI (UnityEngine.EventSystems): the pointer click a script receives.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Right
        }

        public InputButton button;
    }
}
