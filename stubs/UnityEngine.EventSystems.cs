// Stand-in for UnityEngine.EventSystems (Unity's pointer events): the event data the host hands to the touch handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }
}
