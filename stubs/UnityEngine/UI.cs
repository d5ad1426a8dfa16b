// Stand-in for Unity's UI, events and event system, which can't be had here: the members that the
// app's scripts and the host call. The host passes clicks and drags to the handlers of an object.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        event Action<T> listeners;
        public void AddListener(Action<T> call) => listeners += call;
        public void Invoke(T arg) => listeners?.Invoke(arg);
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerClick, Drag }

    public class EventTrigger : Component, IPointerClickHandler, IDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerClick(PointerEventData eventData) => Fire(EventTriggerType.PointerClick, eventData);
        public void OnDrag(PointerEventData eventData) => Fire(EventTriggerType.Drag, eventData);

        void Fire(EventTriggerType type, BaseEventData eventData)
        {
            foreach (var entry in triggers.Where(e => e.eventID == type)) entry.callback.Invoke(eventData);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }

    public class InputField : Component { public string text = ""; }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class Button : Component, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public Image image => GetComponent<Image>();
        /// <summary>
        /// Invokes onClick unconditionally; Unity's Button ignores the click when it is inactive or
        /// not interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    public class Slider : Component
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            // No clamping here; Unity's Slider clamps value to its minimum and maximum, 0 to 1 by
            // default, before comparing.
            set { if (current != value) { current = value; onValueChanged.Invoke(value); } }
        }
    }
}
