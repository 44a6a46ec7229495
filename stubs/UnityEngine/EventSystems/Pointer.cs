// Stand-in for the part of Unity's EventSystem and input module that turns a touch on an object into
// handler calls (ExecuteEvents): the host's Tap and Drag. Not a Unity type.
// As in Unity: pointer down goes to the first object, from the touched one up through its parents,
// with an enabled IPointerDownHandler (else the press falls to the click handler's object); up goes to
// the pressed object; click goes to it only if it is also the touched object's click handler and the
// pointer did not drag. Every enabled handler component on the chosen object is called, in component
// order; EventTrigger (its entries) and Button (onClick) are such handlers.
// Screen positions: an object with a RectTransform is screen-space UI, its world position is in
// screen pixels and its event camera is null; any other object is mapped through Camera.main.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class Pointer
    {
        /// <summary>Touches the object and lifts the finger at once. False when nothing handled it.</summary>
        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            PointerEventData data = NewData(go);
            GameObject pressed = Press(go, data, out bool handled);
            handled |= Release(go, pressed, data, true);
            return handled;
        }

        /// <summary>Presses the object, drags the pointer by screenDelta pixels in the given number of
        /// steps with one frame run before each, then lifts it. False when nothing handled it.</summary>
        public static bool Drag(GameObject go, Vector2 screenDelta, int steps = 5)
        {
            if (go == null || !go.activeInHierarchy) return false;
            PointerEventData data = NewData(go);
            Vector2 start = data.position;
            GameObject pressed = Press(go, data, out bool handled);
            GameObject dragged = GetEventHandler<IDragHandler>(go);
            steps = Math.Max(1, steps);
            for (int i = 1; i <= steps; i++)
            {
                Engine.Step();
                data.position = start + screenDelta * ((float)i / steps);
                if (dragged != null && dragged.activeInHierarchy)
                    handled |= Execute<IDragHandler>(dragged, data, (h, d) => h.OnDrag(d));
            }
            handled |= Release(go, pressed, data, dragged == null);
            return handled;
        }

        /// <summary>The screen point of an object: its position for screen-space UI, else through Camera.main.</summary>
        public static Vector2 ScreenPosition(GameObject go)
        {
            Vector3 p = go.transform.position;
            if (go.transform is RectTransform) return p;
            Camera cam = Camera.main;
            return cam != null ? cam.WorldToScreenPoint(p) : p;
        }

        static PointerEventData NewData(GameObject go)
        {
            return new PointerEventData(EventSystem.current)
            {
                position = ScreenPosition(go),
                pressEventCamera = go.transform is RectTransform ? null : Camera.main,
            };
        }

        static GameObject Press(GameObject go, PointerEventData data, out bool handled)
        {
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            handled = pressed != null;
            return pressed ?? GetEventHandler<IPointerClickHandler>(go);
        }

        static bool Release(GameObject go, GameObject pressed, PointerEventData data, bool eligibleForClick)
        {
            if (pressed == null) return false;
            bool handled = Execute<IPointerUpHandler>(pressed, data, (h, d) => h.OnPointerUp(d));
            if (eligibleForClick && go.activeInHierarchy && GetEventHandler<IPointerClickHandler>(go) == pressed)
                handled |= Execute<IPointerClickHandler>(pressed, data, (h, d) => h.OnPointerClick(d));
            return handled;
        }

        static bool ShouldSend<T>(Component c)
        {
            return c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled);
        }

        static bool Execute<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call)
        {
            var targets = new List<Component>();
            foreach (Component c in go.components) if (ShouldSend<T>(c)) targets.Add(c);
            foreach (Component c in targets)
            {
                try { call((T)(object)c, data); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return targets.Count > 0;
        }

        static GameObject GetEventHandler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (ShouldSend<T>(c)) return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call)
        {
            GameObject target = GetEventHandler<T>(go);
            if (target != null) Execute(target, data, call);
            return target;
        }
    }
}
