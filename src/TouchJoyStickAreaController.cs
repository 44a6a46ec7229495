/*
 * Wires this area's EventTrigger at Start so that pressing or dragging shows the on-screen
 * joystick through GamePlayUIHandle, and releasing hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class TouchJoyStickAreaController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Needs an EventTrigger on the same GameObject; without one, trigger is null and the first
        // triggers access throws.
        var trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerDown;
        pointerDown.callback.AddListener((data) =>
        {
            OnPointerDownDelegate((PointerEventData)data);
        });
        trigger.triggers.Add(pointerDown);

        EventTrigger.Entry pointerUp = new EventTrigger.Entry();
        pointerUp.eventID = EventTriggerType.PointerUp;
        pointerUp.callback.AddListener((data) =>
        {
            OnPointerUpDelegate((PointerEventData)data);
        });
        trigger.triggers.Add(pointerUp);

        EventTrigger.Entry mouseDown = new EventTrigger.Entry();
        // This Drag entry calls the press handler, so every drag event re-enables the joystick
        // with the latest pointer data.
        mouseDown.eventID = EventTriggerType.Drag;
        mouseDown.callback.AddListener((data) =>
        {
            OnPointerDownDelegate((PointerEventData)data);
        });
        trigger.triggers.Add(mouseDown);
    }

    public void OnPointerDownDelegate(PointerEventData data)
    {
        GamePlayUIHandle.Instance.OnEnableJoyStick(data);
    }

    public void OnPointerUpDelegate(PointerEventData data)
    {
        GamePlayUIHandle.Instance.OnDisableJoyStick(data);
    }
}
