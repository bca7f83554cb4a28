// Stand-in for the Unity engine, which is not rebuilt: only the members the scripts call, doing the
// work they rely on (objects, components, messages, coroutines, the frame loop). The example does the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Example")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null and is false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (ReferenceEquals(a, null) ? b.destroyed : ReferenceEquals(b, null) && a.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.clock + t));
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components).FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        // Built inactive, so that no message runs before every field is copied.
        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = parent != null && original.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.position = original.transform.position;
            foreach (var c in original.components)
            {
                var n = copy.AddComponent(c.GetType());
                // Every instance field down to the MonoBehaviour base is copied as it is, private
                // and unserialized ones too, and a field pointing into the original hierarchy
                // still points there. Unity copies only serialized fields and redirects such
                // references to the clone.
                for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activate(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            (c as MonoBehaviour)?.Refresh();
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            if (transform is T t) return t;
            foreach (var c in components)
                if (!c.destroyed && c is T found) return found;
            return default;
        }

        // Calls the method of that name on every script of the object, as the engine's messages do.
        public void SendMessage(string methodName, object value = null)
        {
            // A name that no script defines is skipped silently in this stub, unlike Unity, whose
            // default option logs an error for a message that has no receiver.
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) Engine.Call(c, methodName, value);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled { get => on; set { on = value; (this as MonoBehaviour)?.Refresh(); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        // Awake once the object is first active; OnEnable and OnDisable as the active state changes.
        internal void Refresh()
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            if (live == (active && enabled)) return;
            live = !live;
            if (!live) Engine.Call(this, "OnDisable");
            else
            {
                Engine.Call(this, "OnEnable");
                if (!started && !Engine.starts.Contains(this)) Engine.starts.Add(this);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            Engine.Step(c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(c => c.routine == routine);
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wake;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    // The host's side: the frame loop, pressed keys, scene loads, and Reset, which destroys every object.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static double clock;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void PressKey(KeyCode key) => keys.Add(key);

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            foreach (var b in starts.ToList())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            starts.RemoveAll(b => b.started || b.destroyed);
            var running = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var name in new[] { "Update", "LateUpdate" })
                foreach (var b in running)
                    if (b.live && b.started) Call(b, name);
            // Coroutines resume after every LateUpdate here, whereas Unity resumes them after
            // Update and before LateUpdate.
            foreach (var c in routines.ToList())
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) routines.Remove(c);
                else if (clock + 1e-6 >= c.wake && routines.Contains(c)) Step(c);
            DestroyDue();
            keys.Clear();
            if (SceneManagement.SceneManager.pending < 0) return;
            int scene = SceneManagement.SceneManager.pending;
            SceneManagement.SceneManager.pending = -1;
            foreach (var o in objects.Where(o => o.transform.parent is null && !o.kept).ToList()) Kill(o);
            SceneManagement.SceneManager.builders[scene]();
            DestroyDue();
        }

        public static void Reset()
        {
            foreach (var o in objects.Where(o => o.transform.parent is null).ToList()) Kill(o);
            destroys.Clear();
            routines.Clear();
            starts.Clear();
            SceneManagement.SceneManager.pending = -1;
            Time.timeScale = 1;
            clock = 0;
        }

        static void DestroyDue()
        {
            foreach (var d in destroys.Where(d => clock + 1e-6 >= d.at).ToList())
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool was = go.activeInHierarchy;
                go.destroyed = true;
                if (was) Activate(go);
                foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
                foreach (var c in go.components) c.destroyed = true;
                go.transform.destroyed = true;
                go.transform.SetParent(null);
                objects.Remove(go);
                return;
            }
            var component = (Component)obj;
            if (component is MonoBehaviour { live: true } b)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList()) c.Refresh();
            foreach (var t in go.transform.children.ToList())
                if (t.gameObject.active) Activate(t.gameObject);
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.WriteLine("Exception: " + e); more = false; }
            if (!more) routines.Remove(c);
            else c.wake = clock + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        // A script's exception is logged and the frame goes on, as in the engine.
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException); }
        }
    }
}
