// Stand-in for the Unity engine's object model: Object, GameObject, components, behaviours and
// transforms, with Unity's activation, lifecycle, Instantiate and Destroy rules, run by Host's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        private string objectName = "";
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original) { return Cloner.clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.clone(original); }

        // Takes effect at the end of the frame, as in Unity.
        public static void Destroy(Object obj) {
            if (!(obj is null) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Does nothing here; Unity keeps the object alive through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal static void destroyPending() {
            Object[] list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object obj in list) {
                if (obj is GameObject go) go.destroyNow();
                else if (obj is Component c && !c.destroyed) { c.gameObject.components.Remove(c); Behaviour.callDestroy(c); }
                else obj.destroyed = true;
            }
        }
    }

    public sealed class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            all.Add(this);
            foreach (Type type in components) if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        internal GameObject(bool forClone) { all.Add(this); }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value) {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) Behaviour.activationChanged(this, !before);
        }

        public T GetComponent<T>() {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) {
                Behaviour.all.Add(b);
                if (activeInHierarchy) b.enable();
            }
            return c;
        }

        public static GameObject Find(string name) {
            string path = name.TrimStart('/');
            foreach (GameObject go in all.ToArray()) {
                if (go.destroyed || !go.activeInHierarchy) continue;
                string full = go.path();
                if (full == path || full.EndsWith("/" + path)) return go;
            }
            return null;
        }

        /// <summary>
        /// An undefined tag gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            return all.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && go.tag == tag);
        }

        internal string path() { return transform.parent == null ? name : transform.parent.gameObject.path() + "/" + name; }

        internal void destroyNow() {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.destroyNow();
            bool wasActive = activeInHierarchy;
            foreach (Component c in components.ToArray()) {
                if (wasActive && c is Behaviour b && b.awoken) b.call("OnDisable");
                Behaviour.callDestroy(c);
            }
            if (transform.parent != null) transform.parent.children.Remove(transform);
            destroyed = true;
            all.Remove(this);
            Coroutine.sweep();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        /// <summary>
        /// MemberwiseClone copies every field, unserialized private ones too, where Unity's
        /// Instantiate copies only serialized fields and leaves the rest at their initial values.
        /// It copies shallowly, so a List or other collection field is shared with the original,
        /// and remapFields does not redirect its contents.
        /// </summary>
        internal Component copy() { return (Component)MemberwiseClone(); }
    }

    // Behaviours get Unity's messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy),
    // private ones included, in creation order.
    public class Behaviour : Component {
        internal static readonly List<Behaviour> all = new List<Behaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        internal static MethodInfo find(Type type, string name) {
            if (!methods.TryGetValue((type, name), out MethodInfo m)) {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal bool call(string message) {
            MethodInfo m = find(GetType(), message);
            if (m == null) return false;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        internal void enable() {
            if (!awoken) { awoken = true; call("Awake"); }
            if (!destroyed && gameObject.activeInHierarchy) call("OnEnable");
        }

        internal static void activationChanged(GameObject go, bool nowActive) {
            List<Behaviour> list = new List<Behaviour>();
            collect(go, list);
            foreach (Behaviour b in list) {
                if (nowActive) b.enable();
                else if (b.awoken) b.call("OnDisable");
            }
            if (!nowActive) Coroutine.sweep();
        }

        private static void collect(GameObject go, List<Behaviour> list) {
            list.AddRange(go.components.OfType<Behaviour>());
            foreach (Transform child in go.transform.children) if (child.gameObject.activeSelf) collect(child.gameObject, list);
        }

        internal static void callDestroy(Component c) {
            if (c is Behaviour b) {
                if (b.awoken) b.call("OnDestroy");
                all.Remove(b);
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Runs only Start and Update each frame; Unity also calls FixedUpdate and LateUpdate,
        /// which are never called here.
        /// </summary>
        internal static void updateAll() {
            Behaviour[] list = all.ToArray();
            foreach (Behaviour b in list) {
                if (!b.started && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; b.call("Start"); }
            }
            foreach (Behaviour b in list) {
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) b.call("Update");
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.start(this, routine);
        }

        public static void print(object message) { Debug.Log(message); }

        // Unity's SendMessage, as an animation event calls a method on the GameObject.
        internal static void sendMessage(GameObject go, string method) {
            // A method that no MonoBehaviour has is skipped silently, where Unity's SendMessage
            // and animation events log an error about a missing receiver.
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) b.call(method);
        }
    }

    public class Transform : Component {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return parentTransform; } }

        /// <summary>
        /// Adds the parent's world position only, ignoring parent rotation and scale, which Unity
        /// applies.
        /// </summary>
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        // Keeps the world position, as Unity's SetParent does by default.
        public void SetParent(Transform newParent) {
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            if (parent != null) parent.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = world;
            if (before != gameObject.activeInHierarchy) Behaviour.activationChanged(gameObject, !before);
        }

        // Sees inactive children too.
        public Transform Find(string path) {
            Transform current = this;
            foreach (string part in path.Split('/')) {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }
    }

    public class RectTransform : Transform {
        public Rect rect;
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute {
        public string fileName, menuName;
        public int order;
    }

    // Instantiate: copies the hierarchy with its components and points every reference into the
    // original's hierarchy (fields, arrays, button calls) at the clone's own objects.
    internal static class Cloner {
        internal static Object clone(Object original) {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = copy(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            foreach (Object copied in map.Values.ToArray()) if (copied is Component comp) remapFields(comp, map);
            foreach (Object copied in map.Values) if (copied is Behaviour b) Behaviour.all.Add(b);
            if (root.activeInHierarchy) Behaviour.activationChanged(root, true);
            return map[original];
        }

        private static GameObject copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
            GameObject go = new GameObject(true) { name = source.name, tag = source.tag, active = source.activeSelf };
            map[source] = go;
            foreach (Component c in source.components) {
                Component copied = c.copy();
                copied.gameObject = go;
                if (copied is Behaviour b) { b.awoken = false; b.started = false; }
                if (copied is Transform t) {
                    go.transform = t;
                    t.children = new List<Transform>();
                    t.parentTransform = parent;
                    if (parent != null) parent.children.Add(t);
                }
                go.components.Add(copied);
                map[c] = copied;
            }
            foreach (Transform child in source.transform.children) copy(child.gameObject, go.transform, map);
            return go;
        }

        private static void remapFields(Component comp, Dictionary<Object, Object> map) {
            for (Type t = comp.GetType(); t.Assembly != typeof(Object).Assembly || t.Namespace != "UnityEngine"; t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object value = f.GetValue(comp);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(comp, mapped);
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
                        Array copied = (Array)array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                            if (copied.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copied.SetValue(m, i);
                        f.SetValue(comp, copied);
                    }
                    else if (value is UnityEventBase ev) f.SetValue(comp, ev.cloneWith(map));
                }
            }
        }
    }
}
