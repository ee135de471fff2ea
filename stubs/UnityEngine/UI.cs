// Stand-in for Unity's UI and events: Text, Image, Scrollbar, Button, GridLayoutGroup and the
// UnityEvents behind their callbacks. Nothing is drawn; Host's show prints the active texts and buttons.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase {
        internal List<Delegate> calls = new List<Delegate>();

        // A call on an object of the copied hierarchy is pointed at that object's copy.
        internal UnityEventBase cloneWith(Dictionary<Object, Object> map) {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.calls = calls.Select(d => d.Target is Object target && map.TryGetValue(target, out Object mapped)
                ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;

    public class Text : Component {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Scrollbar : Component {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        private float current;

        public float value {
            get { return current; }
            set {
                float clamped = Math.Clamp(value, 0, 1);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class Button : Component {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// Has no settings and lays out nothing, unlike Unity's GridLayoutGroup, which arranges its
    /// child elements in a grid of cells.
    /// </summary>
    public class GridLayoutGroup : Component { }
}
