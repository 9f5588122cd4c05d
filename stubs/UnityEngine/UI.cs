// Stand-in for the Unity engine (not the engine): UI components, events with runtime listeners and
// persistent calls, and the event system's selection and triggers, which the host fires.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Persistent calls are what a scene stores (target, method, optional argument); they
    /// are copied by Instantiate, the runtime listeners are not.</summary>
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();
        private List<PersistentCall> calls = new List<PersistentCall>();

        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string method;
            public object[] arguments;
        }

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void AddPersistentListener(Object target, string method, params object[] arguments)
        {
            calls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                if (call.target)
                {
                    MethodInfo m = call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public,
                        Array.ConvertAll(call.arguments, a => a.GetType()));
                    Engine.Guard(() => m.Invoke(call.target, call.arguments));
                }
            }
            foreach (UnityAction listener in listeners.ToArray())
            {
                Engine.Guard(() => listener());
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
        public float alphaHitTestMinimumThreshold;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    /// <summary>A click on a button that is not interactable does nothing.</summary>
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    /// <summary>Lays its active children out in rows of cellSize from its top left; constraintCount,
    /// when set, is the number of columns.</summary>
    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public int constraintCount;

        internal void Layout()
        {
            Vector2 size = ((RectTransform)transform).sizeDelta;
            int columns = constraintCount > 0 ? constraintCount : Math.Max(1, (int)(size.x / cellSize.x));
            int index = 0;
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    child.localPosition = new Vector3(-size.x / 2 + cellSize.x * (index % columns + 0.5f),
                        size.y / 2 - cellSize.y * (index / columns + 0.5f), child.localPosition.z);
                    ((RectTransform)child).sizeDelta = cellSize;
                    index++;
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>Set by the host to the object clicked, first.</summary>
        public GameObject currentSelectedGameObject { get; set; }
    }

    public enum EventTriggerType
    {
        PointerEnter,
        PointerDown,
        PointerUp,
        PointerClick,
        Drag
    }

    /// <summary>Entries of an event type and their calls; the host fires them.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers = new List<Entry>();

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public UnityEvent callback = new UnityEvent();
        }
    }
}
