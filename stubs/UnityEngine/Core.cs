// Stand-in for the game engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, coroutines and the inspector attributes. Scene bookkeeping,
// messages and cloning live in Scene (Host.cs). Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>
        /// Reference equality only, so a destroyed object's Equals(null) is false here, unlike the
        /// == operator above and unlike Unity, whose Equals also treats a destroyed object as null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Scene.Instantiate(original);

        public static Object Instantiate(Object original) => Scene.Instantiate(original);

        public static void Destroy(Object obj) => Scene.Destroy(obj);

        public static Object[] FindObjectsOfType(Type type) => Scene.FindAll(type);

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] all = Scene.FindAll(typeof(T));
            return all.Length > 0 ? (T)all[0] : null;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] private Transform _transform;

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            _transform.go = this;
            this.components.Add(_transform);
            Scene.Register(this);
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public bool activeSelf => active;

        // Active itself and under active parents, ignoring whether it is a prefab.
        internal bool ActiveChain => active && (_transform.parentT == null || _transform.parentT.go.ActiveChain);

        internal bool IsPrefab => _transform.parentT == null ? isPrefab : _transform.parentT.go.IsPrefab;

        public bool activeInHierarchy => !destroyed && ActiveChain && !IsPrefab;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Scene.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.requiredType) == null) AddComponent(r.requiredType);
            }
            var c = (Component)Activator.CreateInstance(type);
            Scene.EmptyStrings(c);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy && !Scene.Loading) Scene.Awake(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.ActiveChain)) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go._transform.children.ToArray()) Collect(child.go, list, includeInactive);
        }

        /// <summary>
        /// Climbs through inactive objects too, whereas Unity's version without an includeInactive
        /// argument skips components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parentT)
            {
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray()) Scene.Send(c, methodName);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();

        public Component GetComponent(Type type) => go.GetComponent(type);

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>
        /// Only stores the flag; unlike Unity, changing it calls no OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get => _enabled; set => _enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Scene.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float waitUntil;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;

        public RequireComponent(Type requiredComponent) { requiredType = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
