/*
 * Forwards pointer down and up on this UI element to the two callbacks given to Initialize, which
 * must run before the first press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private UnityEngine.Events.UnityAction onClick;
    private UnityEngine.Events.UnityAction onRelease;

    public void Initialize(UnityEngine.Events.UnityAction OnClick, UnityEngine.Events.UnityAction OnRelease)
    {
        onClick = OnClick;
        onRelease = OnRelease;
    }

    public void OnPointerDown(PointerEventData data)
    {
        onClick();
    }

    public void OnPointerUp(PointerEventData data)
    {
        onRelease();
    }
}
