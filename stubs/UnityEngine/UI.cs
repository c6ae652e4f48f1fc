// Stand-in for Unity's UI, event system and events: what the HUD scripts set and what a click calls.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Plain UI fields plus a minimal click listener list.
    /// </summary>
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
        public Sprite sprite;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only PointerClick exists here, while Unity's enum defines many more trigger types.
    /// </summary>
    public enum EventTriggerType { PointerClick }

    public class BaseEventData { }

    public class EventTrigger : Behaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback;
        }

        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}
