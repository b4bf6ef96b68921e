// Stand-in for the Unity engine's UI, TextMesh Pro and event-system pieces (not the engine): only what the project's scripts use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        int _value;
        public List<OptionData> options = new List<OptionData>();
        // Kept within the options.
        public int value
        {
            get => _value;
            set => _value = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
        }
        public void ClearOptions() { options.Clear(); _value = 0; }
        public void AddOptions(List<string> texts) { foreach (var t in texts) options.Add(new OptionData(t)); }
    }

    public class ScrollRect : Behaviour
    {
        public class ScrollRectEvent : Events.UnityEvent<Vector2> { }
        /// <summary>
        /// Setting this moves no content and fires no onValueChanged, unlike Unity.
        /// </summary>
        public float verticalNormalizedPosition;
        public RectTransform content;
        public RectTransform viewport;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    // Not a component: one instance whose pointer state the host sets.
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public bool pointerOverUI;
        public bool IsPointerOverGameObject() => pointerOverUI;
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system is ignored, and the data carries no position or button.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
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
