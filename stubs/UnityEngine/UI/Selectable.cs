// Stand-in for UnityEngine.UI's controls (Selectable, Button, ScrollRect): a Button calls its onClick
// listeners when a click reaches it while it is active, enabled and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        // In Unity these change the control's pressed look; they also make the control, not a parent,
        // the object a touch presses.
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        // readonly: a copy made by Instantiate gets an event of its own, without the runtime listeners.
        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !interactable) return;
            m_OnClick.Invoke();
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        float vertical = 1f;
        /// <summary>0 = bottom, 1 = top; kept within 0..1.</summary>
        public float verticalNormalizedPosition { get { return vertical; } set { vertical = Mathf.Clamp01(value); } }
    }
}
