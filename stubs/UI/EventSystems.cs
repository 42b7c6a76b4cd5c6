// Stand-in for Unity's UnityEngine.EventSystems (engine not available here): the pointer handler
// interfaces and the event data the host passes to them; no input module sends events by itself.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
