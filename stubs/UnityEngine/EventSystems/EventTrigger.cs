// Stand-in for UnityEngine.EventSystems.EventTrigger: a list of entries (event type + callback);
// a pointer event reaching the object calls the callbacks of the entries of its type, in list order.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>The event types the game uses, with Unity's numeric values.</summary>
    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        // Instantiate copies the list but not the entries: a copy made from another trigger gets
        // entries of its own with the same event types and no runtime listeners, as in Unity.
        List<Entry> m_Delegates = new List<Entry>();
        object m_CopiedFrom;
        readonly object m_Self = new object();

        public EventTrigger() { m_CopiedFrom = m_Self; }

        public List<Entry> triggers
        {
            get
            {
                if (m_CopiedFrom != m_Self)
                {
                    var own = new List<Entry>();
                    foreach (Entry e in m_Delegates ?? new List<Entry>()) own.Add(new Entry { eventID = e.eventID });
                    m_Delegates = own;
                    m_CopiedFrom = m_Self;
                }
                return m_Delegates;
            }
            set { m_Delegates = value; m_CopiedFrom = m_Self; }
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            List<Entry> list = triggers;
            for (int i = 0, n = list.Count; i < n && i < list.Count; i++)
                if (list[i].eventID == id && list[i].callback != null) list[i].callback.Invoke(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
    }
}
