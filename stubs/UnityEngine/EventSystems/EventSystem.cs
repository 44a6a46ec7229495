// Stand-in for UnityEngine.EventSystems' base types: UIBehaviour, EventSystem (current = the first
// enabled one, else null), the event data classes and the pointer handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        static EventSystem() { Engine.OnReset += () => enabledSystems.Clear(); }

        /// <summary>The first enabled EventSystem, or null when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                enabledSystems.RemoveAll(s => s == null);
                return enabledSystems.Count > 0 ? enabledSystems[0] : null;
            }
        }

        void OnEnable() { enabledSystems.Add(this); }
        void OnDisable() { enabledSystems.Remove(this); }
    }

    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        /// <summary>The pointer's position in screen pixels.</summary>
        public Vector2 position { get; internal set; }
        /// <summary>The camera of the pressed object's canvas or world; null for screen-space UI.</summary>
        public Camera pressEventCamera { get; internal set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
