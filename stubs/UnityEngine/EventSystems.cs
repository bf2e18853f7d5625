// Stand-in for the Unity engine (headless): UnityEngine.EventSystems click/enter/exit handlers and PointerEventData.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    /// <summary>
    /// Unlike Unity's, built without an EventSystem and holding only these four fields.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public GameObject pointerEnter;
        public GameObject pointerPress;
    }
}
