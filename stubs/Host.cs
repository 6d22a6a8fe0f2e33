// Stand-in for the engine's player loop, and the host API that the start and the tests drive it
// with: load a scene built in code, step frames, press keys, move and click the mouse, scroll,
// reset, and print what a person would see and hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static int ScreenWidth = 1920;
        public static int ScreenHeight = 1080;
        public const float FrameTime = 1 / 60f;
        public static TextWriter Output = Console.Out;
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static GameObject mouseOver, mousePressed;
        private static readonly HashSet<GameObject> pointerOver = new HashSet<GameObject>();

        // Objects made between these two calls are the loaded scene: they wake together at the end,
        // with the values the scene gave them.
        public static void BeginLoad() => Scene.Loading = true;

        public static void EndLoad()
        {
            Scene.Loading = false;
            foreach (GameObject go in Scene.objects.ToArray()) Scene.AwakeTree(go, false);
        }

        // A prefab gets no messages and is not found until it is instantiated.
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        public static void Seed(int seed) => Random.InitState(seed);

        // A key or button pressed by Press or Click is let go at the start of the next frame, so that
        // what is printed in between still sees it held.
        private static Action release;

        public static void Step(float dt = FrameTime)
        {
            release?.Invoke();
            release = null;
            Scene.Frame(dt);
        }

        public static void Press(KeyCode key, int frames = 1)
        {
            // A new press takes over the pending release, so that each hold lasts its frames.
            release?.Invoke();
            release = null;
            Input.held.Add(key);
            Input.down.Add(key);
            for (int i = 0; i < frames; i++) Step();
            release = () => Input.held.Remove(key);
        }

        public static void Click()
        {
            Input.mouseHeld[0] = Input.mouseDown[0] = true;
            Step();
            release = () =>
            {
                Input.mouseHeld[0] = false;
                Input.mouseUp[0] = true;
            };
        }

        public static void MouseMove(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        public static void Scroll(float y) => Input.mouseScrollDelta = new Vector2(0, y);

        // Clicks the first active button whose object name, listener method or text is this name.
        public static bool Click(string name)
        {
            foreach (GameObject go in Scene.objects.ToArray())
            {
                Button b = go.activeInHierarchy ? go.GetComponent<Button>() : null;
                if (b == null || !b.enabled || !b.interactable) continue;
                bool match = Same(go.name, name) || b.onClick.calls.Any(c => Same(c.methodName, name))
                    || go.GetComponentsInChildren<Text>().Any(t => Same(t.text, name))
                    || go.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Any(t => Same(t.text, name));
                if (match)
                {
                    b.onClick.Invoke();
                    return true;
                }
            }
            return false;
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public static void Reset()
        {
            foreach (GameObject go in Scene.objects.ToArray())
            {
                if (go.transform.parentT == null) Scene.DestroyNow(go);
            }
            Scene.Clear();
            Time.Reset();
            Input.Reset();
            mouseOver = mousePressed = null;
            release = null;
            pointerOver.Clear();
            Selectable.current = null;
        }

        // Mouse messages for colliders under the mouse through the main camera, pointer enter and
        // exit for UI elements under it, and a click on the top button when the left button is let go.
        internal static void PointerEvents()
        {
            Camera cam = Camera.main;
            GameObject over = null;
            if (cam != null)
            {
                RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition));
                if (hits.Length > 0) over = hits[0].collider.gameObject;
            }
            if (over != mouseOver)
            {
                if (mouseOver) mouseOver.SendMessage("OnMouseExit");
                mouseOver = over;
                if (over) over.SendMessage("OnMouseEnter");
            }
            if (Input.GetMouseButtonDown(0) && over)
            {
                over.SendMessage("OnMouseDown");
                mousePressed = over;
            }
            if (Input.GetMouseButtonUp(0) && mousePressed)
            {
                mousePressed.SendMessage("OnMouseUp");
                mousePressed = null;
            }

            var data = new PointerEventData { position = Input.mousePosition };
            var under = new List<GameObject>();
            foreach (GameObject go in Scene.objects)
            {
                // The hit test below treats sizeDelta as the element's whole size around its
                // screen centre, which holds in Unity only when the anchors meet. Every matching
                // element under the mouse gets enter and exit, not just the one that Unity's event
                // system raycast hits on top, and raycastTarget is never looked at.
                if (go.transform is RectTransform rt && go.activeInHierarchy && (go.GetComponent<Selectable>() != null
                    || go.GetComponent<IPointerEnterHandler>() != null || go.GetComponent<IPointerExitHandler>() != null)
                    && go.GetComponentInParent<Canvas>() != null)
                {
                    Vector2 d = (Vector2)Input.mousePosition - RectTransformUtility.ScreenCenter(rt);
                    if (Math.Abs(d.x) <= rt.sizeDelta.x / 2 && Math.Abs(d.y) <= rt.sizeDelta.y / 2) under.Add(go);
                }
            }
            foreach (GameObject go in pointerOver.ToArray())
            {
                if (under.Contains(go)) continue;
                pointerOver.Remove(go);
                if (go) foreach (IPointerExitHandler h in go.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
            }
            foreach (GameObject go in under)
            {
                if (pointerOver.Add(go)) foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
            }
            // The click goes to the last enabled, interactable button in the scene list under the
            // mouse when the left button is let go, wherever the press began. Unity clicks a
            // button only when press and release both land on it.
            if (Input.GetMouseButtonUp(0))
            {
                Button top = under.Select(g => g.GetComponent<Button>()).LastOrDefault(b => b != null && b.enabled && b.interactable);
                if (top != null) top.onClick.Invoke();
            }
        }

        // What a person would see and hear, one line a thing, for objects whose path holds the filter
        // (or, for a plural filter, its singular).
        public static string Screen(string filter = null)
        {
            var sb = new StringBuilder();
            views.Clear();
            if (Camera.main != null) views.Add((Camera.main, new Vector2(ScreenWidth / 2f, ScreenHeight / 2f), new Vector2(ScreenWidth, ScreenHeight), ""));
            foreach (RawImage image in Scene.FindAll(typeof(RawImage)))
            {
                Camera cam = Array.Find(Camera.allCameras, c => c.targetTexture != null && c.targetTexture == image.texture);
                if (cam != null) views.Add((cam, RectTransformUtility.ScreenCenter((RectTransform)image.transform), ((RectTransform)image.transform).sizeDelta, " via " + cam.name));
            }
            foreach (GameObject go in Scene.objects.ToArray())
            {
                if (go.transform.parentT == null) Print(go, null, filter, sb);
            }
            return sb.ToString();
        }

        // The main camera's view of the screen, and each camera shown in a raw image.
        private static readonly List<(Camera, Vector2, Vector2, string)> views = new List<(Camera, Vector2, Vector2, string)>();

        private static void Print(GameObject go, string parentPath, string filter, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            string path = parentPath == null ? go.name : parentPath + "/" + go.name;
            if (filter == null || path.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0
                || (filter.EndsWith("s") && path.IndexOf(filter.Substring(0, filter.Length - 1), StringComparison.OrdinalIgnoreCase) >= 0))
            {
                int length = sb.Length;
                foreach (Component c in go.components) Describe(c, path, sb);
                // An object that shows nothing is listed by its scripts.
                string[] scripts = go.components.Where(c => c is MonoBehaviour && !c.destroyed).Select(c => c.GetType().Name).ToArray();
                if (sb.Length == length && scripts.Length > 0) sb.Append(path).Append(": ").Append(string.Join(", ", scripts)).Append('\n');
            }
            foreach (Transform child in go.transform.children.ToArray()) Print(child.go, path, filter, sb);
        }

        private static float GroupAlpha(GameObject go)
        {
            float a = 1;
            for (Transform t = go.transform; t != null; t = t.parentT)
            {
                CanvasGroup g = t.go.GetComponent<CanvasGroup>();
                if (g != null) a *= g.alpha;
            }
            return a;
        }

        private static void Describe(Component c, string path, StringBuilder sb)
        {
            string line = null;
            switch (c)
            {
                case Text t when t.enabled && t.text.Length > 0:
                    line = "\"" + t.text.Replace("\n", "\\n") + "\" alpha=" + (t.color.a * GroupAlpha(c.go)).ToString("F2");
                    break;
                case TMPro.TextMeshProUGUI t when t.enabled && t.text.Length > 0:
                    line = "\"" + t.text.Replace("\n", "\\n") + "\" alpha=" + (t.color.a * GroupAlpha(c.go)).ToString("F2");
                    break;
                case Image i when i.enabled:
                    var rect = (RectTransform)i.transform;
                    Vector2 at = RectTransformUtility.ScreenCenter(rect);
                    line = "image fill=" + i.fillAmount.ToString("F2") + " alpha=" + (i.color.a * GroupAlpha(c.go)).ToString("F2")
                        + " size=" + (int)rect.sizeDelta.x + "x" + (int)rect.sizeDelta.y + " at (" + (int)at.x + ", " + (int)at.y + ")"
                        + (i.color.r + i.color.g + i.color.b < 3 ? " color=" + ColorUtility.ToHtmlStringRGBA(i.color).Substring(0, 6) : "");
                    break;
                case Selectable b when !b.interactable:
                    line = "button locked";
                    break;
                case CanvasGroup g:
                    line = "group alpha=" + g.alpha.ToString("F2");
                    break;
                case LineRenderer l when l.enabled:
                    line = "line " + string.Join(" ", Enumerable.Range(0, l.positionCount).Select(l.GetPosition)) + " alpha=" + l.startColor.a.ToString("F2");
                    break;
                case Renderer r when r.enabled && r.sharedMaterial != null:
                    line = "renderer " + r.sharedMaterial.Describe();
                    break;
                case AudioSource a when a.isPlaying:
                    line = "audio " + string.Join(", ", a.playing.Select(p => p.Key.name));
                    break;
                case Rigidbody b:
                    line = "body pos=" + b.position + " heading=" + b.rotation.eulerAngles.y.ToString("F1") + " speed=" + b.velocity.magnitude.ToString("F2") + " scale=" + b.transform.localScale.x.ToString("F2");
                    break;
                case Camera cam when cam.enabled:
                    line = "camera pos=" + cam.transform.position;
                    break;
                case ParticleSystem p:
                    line = "particles emission=" + (p.emission.enabled ? "on" : "off");
                    break;
                case Collider col when col.enabled:
                    var seen = new List<string>();
                    foreach ((Camera cam, Vector2 center, Vector2 size, string label) in views)
                    {
                        Vector3 v = cam.WorldToViewportPoint(col.bounds.center);
                        if (v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1)
                            seen.Add("(" + (int)(center.x + (v.x - 0.5f) * size.x) + ", " + (int)(center.y + (v.y - 0.5f) * size.y) + ")" + label);
                    }
                    if (seen.Count > 0) line = "collider at screen " + string.Join(" ", seen);
                    break;
            }
            if (line != null) sb.Append(path).Append(": ").Append(line).Append('\n');
        }
    }

    // The scene: every game object, the messages sent to scripts, coroutines, copies and removal.
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool Loading;
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Assembly engine = typeof(Object).Assembly;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Clear()
        {
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            Loading = false;
        }

        internal static Object[] FindAll(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) list.Add(go);
                else foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            Array result = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) result.SetValue(list[i], i);
            return (Object[])result;
        }

        private static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t.Assembly != engine; t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            methods[(type, name)] = m;
            return m;
        }

        internal static void Send(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null || c.destroyed) return;
            // Only methods with no parameters are found, and the value the call returns is
            // dropped. So a Start that returns IEnumerator runs only up to its first yield here
            // and is never resumed, whereas Unity runs such a Start as a coroutine.
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        /// <summary>
        /// Only Awake is sent here, and no OnEnable or OnDisable is ever sent. Unity sends OnEnable
        /// to an enabled script right after its Awake, and OnDisable when it is deactivated or
        /// destroyed.
        /// </summary>
        internal static void AwakeTree(GameObject go, bool children)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy) Awake(c);
            }
            if (children) foreach (Transform t in go.transform.children.ToArray()) AwakeTree(t.go, true);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was && !Loading) AwakeTree(go, true);
            if (was && !now) coroutines.RemoveAll(co => co.owner.go == go || co.owner.transform.IsChildOf(go.transform));
        }

        private static bool IsChildOf(this Transform t, Transform parent)
        {
            for (; t != null; t = t.parentT) if (t == parent) return true;
            return false;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            co.waitUntil = Time.time;
            co.frame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                // Only nested enumerators and WaitForSeconds get special handling here; any other
                // yielded value resumes on the next frame. Unity, by contrast, resumes after a
                // WaitForEndOfFrame at the end of the same frame.
                if (top.Current is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        /// <summary>
        /// This stub never sends FixedUpdate, while Unity sends FixedUpdate to scripts alongside
        /// its fixed physics steps.
        /// </summary>
        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            Physics.Step(Time.deltaTime);
            Host.PointerEvents();
            ForEach(mb =>
            {
                if (mb.started) return;
                mb.started = true;
                Send(mb, "Start");
            });
            ForEach(mb => { if (mb.started) Send(mb, "Update"); });
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.go.activeInHierarchy) coroutines.Remove(co);
                else if (co.frame != Time.frameCount && Time.time >= co.waitUntil)
                {
                    Advance(co);
                    if (co.done) coroutines.Remove(co);
                }
            }
            foreach (Animator a in FindAll(typeof(Animator))) a.Tick();
            ForEach(mb => { if (mb.started) Send(mb, "LateUpdate"); });
            Flush();
            Input.EndFrame();
        }

        private static void ForEach(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed && go.activeInHierarchy) action(mb);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject || obj is Component) destroyQueue.Add(obj);
            else obj.destroyed = true;
        }

        private static void Flush()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                coroutines.RemoveAll(co => co.owner == c);
                return;
            }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
            foreach (Component comp in go.components.ToArray())
            {
                if (comp.awoken) Send(comp, "OnDestroy");
                comp.destroyed = true;
            }
            go.destroyed = true;
            go.transform.parentT?.children.Remove(go.transform);
            objects.Remove(go);
            coroutines.RemoveAll(co => co.owner.go == go);
        }

        // Copies a game object with its children and components. Fields are copied as the engine
        // serialises them, and references into the copied tree point at the copies.
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            bool loading = Loading;
            Loading = true;
            GameObject copy = CloneTree(source, map, pairs);
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.name = source.name + "(Clone)";
            Loading = loading;
            if (!Loading) AwakeTree(copy, true);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            pairs.Add((source.transform, go.transform));
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.go = go;
                go.components.Add(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.go, map, pairs);
                childCopy.transform.parentT = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of non-component objects are copied, and dictionary fields
                    // are copied too. Unity serialises neither dictionaries nor private fields
                    // without SerializeField, so in its copy those fields keep what the
                    // constructor set.
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool serialised = t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField)) || !(from is Component);
                    if (serialised) f.SetValue(to, CloneValue(f.GetValue(from), map));
                }
            }
        }

        // The engine never leaves a serialised string of a script null.
        internal static void EmptyStrings(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType == typeof(string) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && f.GetValue(c) == null) f.SetValue(c, "");
                }
            }
        }

        private static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();

        // A struct that holds no references can be copied as it is.
        private static bool Plain(Type type)
        {
            if (plain.TryGetValue(type, out bool p)) return p;
            p = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && f.FieldType != type && Plain(f.FieldType)));
            plain[type] = p;
            return p;
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is Delegate) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
            // Here a reference type reached twice in one copy becomes one shared copy. Unity gives
            // each reference to a plain serialisable class its own copy, unless the field is
            // marked SerializeReference.
            if (!type.IsValueType && map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object e in list) copy.Add(CloneValue(e, map));
                return copy;
            }
            if (value is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry e in dict) copy[CloneValue(e.Key, map)] = CloneValue(e.Value, map);
                return copy;
            }
            // An instance of a class not marked serialisable is shared between original and copy
            // here. Unity does not serialise such a field, so the copy keeps the constructor's
            // value.
            if (type.IsValueType ? Plain(type) : !type.IsSerializable) return value;
            object result = RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType) map[value] = result;
            CopyFields(value, result, map);
            return result;
        }
    }
}
