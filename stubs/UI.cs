// Stand-in for the Unity engine: events, the UI graphics and button, the graphic raycaster, the
// event system's pointer data and handlers, and TextMesh Pro's dropdown.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => new List<UnityAction>(listeners).ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0) => new List<UnityAction<T0>>(listeners).ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        /// <summary>
        /// The button never raises onClick itself, whereas a Unity Button raises it when clicked.
        /// </summary>
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    /// <summary>A UI element with the screen rectangle that the host gives it.</summary>
    public class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Rect screenRect { get; set; }
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        /// <summary>Adds every active graphic under this object whose rectangle holds the pointer.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Results follow hierarchy order with no sorting by depth, unlike Unity, which puts
            // the frontmost graphic first.
            foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
            {
                if (graphic.screenRect.Contains(eventData.position))
                {
                    resultAppendList.Add(new RaycastResult { gameObject = graphic.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace TMPro
{
    public class TMP_Dropdown : MonoBehaviour
    {
        [SerializeField] private int m_Value;

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        /// <summary>Setting a different value raises onValueChanged.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
