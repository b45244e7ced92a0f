// Stand-in for the Unity engine (UnityEngine): the frame loop (Engine, stand-in only), messages,
// destroys, Instantiate and Time. Written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: the host drives frames with Step and empties everything with Clear.
    /// Step: pending Starts, physics messages, Updates, coroutines, the frame's destroys, then a pending scene load.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Component> s_components = new List<Component>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_toDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static string s_activeScene = "", s_pendingScene;
        internal static bool s_inStep;
        internal static double s_time;
        internal static long s_frame;
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            s_inStep = true;
            s_frame++;
            s_time += deltaTime;
            Time.deltaTime = deltaTime;

            foreach (Component c in s_components.ToArray())
            {
                if (c is MonoBehaviour m && !m.m_started && Runs(m))
                {
                    m.m_started = true;
                    if (Call(m, "Start") is IEnumerator routine) StartCoroutine(m, routine, null);
                }
            }
            // Physics runs once per frame whatever deltaTime is, and FixedUpdate and LateUpdate
            // are never called. Unity instead steps physics and FixedUpdate at a fixed timestep,
            // zero or several times a frame, and calls LateUpdate after coroutines.
            Physics.Simulate();
            foreach (Component c in s_components.ToArray())
                if (c is MonoBehaviour m && m.m_started && Runs(m)) Call(m, "Update");
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.m_done && c.m_frame != s_frame && s_time >= c.m_resumeAt && (c.m_waitFor == null || c.m_waitFor.m_done))
                    Advance(c);
            }
            s_coroutines.RemoveAll(c => c.m_done);
            DestroyPending();
            s_inStep = false;

            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Destroys every object at once and forgets scenes, pending work and time.</summary>
        public static void Clear()
        {
            DestroyAll();
            s_scenes.Clear();
            s_activeScene = "";
            s_pendingScene = null;
            s_inStep = false;
            s_time = 0;
            s_frame = 0;
            Time.deltaTime = 0;
        }

        internal static void LoadScene(string name)
        {
            s_activeScene = name;
            DestroyAll();
            s_scenes[name]();
        }

        static void DestroyAll()
        {
            foreach (GameObject g in s_objects) g.m_destroyed = true;
            foreach (Component c in s_components) c.m_destroyed = true;
            foreach (Coroutine c in s_coroutines) c.m_done = true;
            s_objects.Clear();
            s_components.Clear();
            s_coroutines.Clear();
            s_toDestroy.Clear();
            Physics.s_pairs.Clear();
        }

        static void DestroyPending()
        {
            Object[] pending = s_toDestroy.ToArray();
            s_toDestroy.Clear();
            // Destroyed behaviours get no OnDisable or OnDestroy call in this stub, unlike Unity,
            // which calls them on the behaviours of a destroyed object.
            foreach (Object o in pending)
            {
                if (o.m_destroyed) continue;
                if (o is GameObject g)
                {
                    g.transform.parent?.m_children.Remove(g.transform);
                    MarkDestroyed(g);
                }
                else if (o is Component c)
                {
                    c.gameObject.m_components.Remove(c);
                    c.m_destroyed = true;
                }
                else o.m_destroyed = true;
            }
            s_objects.RemoveAll(g => g.m_destroyed);
            s_components.RemoveAll(c => c.m_destroyed);
            foreach (Coroutine c in s_coroutines)
                if (c.m_owner.m_destroyed) c.m_done = true;
            s_coroutines.RemoveAll(c => c.m_done);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.m_destroyed = true;
            foreach (Component c in g.m_components) c.m_destroyed = true;
            foreach (Transform child in g.transform.m_children) MarkDestroyed(child.gameObject);
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.m_gameObject = g;
            g.m_components.Add(c);
            s_components.Add(c);
        }

        static bool Runs(MonoBehaviour m)
        {
            return m.enabled && !m.m_destroyed && m.gameObject.activeInHierarchy;
        }

        internal static void Awake(MonoBehaviour m)
        {
            m.m_awoken = true;
            // Only Awake is called here; Unity follows it with OnEnable, which this stub never
            // calls.
            Call(m, "Awake");
        }

        /// <summary>After an object's activity may have changed: Awake where due, or stop coroutines now inactive.</summary>
        internal static void HierarchyChanged(GameObject g)
        {
            if (g.activeInHierarchy) AwakeTree(g);
            else
            {
                foreach (Coroutine c in s_coroutines)
                    if (!c.m_owner.gameObject.activeInHierarchy) c.m_done = true;
            }
        }

        static void AwakeTree(GameObject g)
        {
            foreach (Component c in g.m_components.ToArray())
                if (c is MonoBehaviour m && !m.m_awoken && !m.m_destroyed && g.activeInHierarchy) Awake(m);
            foreach (Transform child in g.transform.m_children.ToArray())
                if (child.gameObject.activeInHierarchy) AwakeTree(child.gameObject);
        }

        /// <summary>Sends a message to every enabled behaviour of an object active in the hierarchy.</summary>
        internal static void Send(GameObject g, string message, object argument)
        {
            foreach (Component c in g.m_components.ToArray())
                if (c is MonoBehaviour m && Runs(m)) Call(m, message, argument);
        }

        /// <summary>Calls the method of that name and argument count, most derived declaration first, public or not.</summary>
        internal static object Call(MonoBehaviour target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!s_methods.TryGetValue((type, name), out MethodInfo method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(flags))
                        if (mi.Name == name && mi.GetParameters().Length == args.Length) { method = mi; break; }
                s_methods[(type, name)] = method;
            }
            // An exception from the called method leaves Step at once and skips the rest of the
            // frame, whereas Unity logs it and goes on with the other scripts.
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy) return null;
            var c = new Coroutine { m_owner = owner, m_routine = routine, m_name = name };
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
        static void Advance(Coroutine c)
        {
            c.m_frame = s_frame;
            bool more;
            try { more = c.m_routine.MoveNext(); }
            catch { c.m_done = true; throw; }
            if (c.m_done) return;
            if (!more)
            {
                // Ended: those waiting on it resume now, unless they already ran this frame.
                c.m_done = true;
                foreach (Coroutine waiting in s_coroutines.ToArray())
                    if (!waiting.m_done && waiting.m_waitFor == c && waiting.m_frame != s_frame) Advance(waiting);
                return;
            }
            object yielded = c.m_routine.Current;
            c.m_resumeAt = double.NegativeInfinity;
            c.m_waitFor = null;
            if (yielded is WaitForSeconds w) c.m_resumeAt = s_time + w.m_seconds;
            else if (yielded is Coroutine other) c.m_waitFor = other;
            else if (yielded is IEnumerator nested) c.m_waitFor = StartCoroutine(c.m_owner, nested, null);
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copies = new List<(Component, Component)>();
            GameObject clone = CloneTree(source, null, map, copies);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = source.transform.position;
            clone.transform.localRotation = source.transform.rotation;
            foreach ((Component from, Component to) in copies) CopyFields(from, to, map);
            HierarchyChanged(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> copies)
        {
            var g = new GameObject(source.name) { tag = source.tag, m_active = source.m_active };
            Transform from = source.transform, to = g.transform;
            map[source] = g;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (parent != null)
            {
                to.m_parent = parent;
                parent.m_children.Add(to);
            }
            foreach (Component c in source.m_components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, copy);
                map[c] = copy;
                copies.Add((c, copy));
            }
            foreach (Transform child in from.m_children) CloneTree(child.gameObject, to, map, copies);
            return g;
        }

        /// <summary>Copies the data fields (not the engine's bookkeeping), pointing references into the original at the clone.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if (!f.IsDefined(typeof(RunStateAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
            if (value is Array array)
            {
                array = (Array)array.Clone();
                if (array is object[] items)
                    for (int i = 0; i < items.Length; i++) items[i] = Remap(items[i], map);
                return array;
            }
            return value;
        }
    }

    /// <summary>Marks an engine component's run-time state, which Instantiate does not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class RunStateAttribute : Attribute { }

    /// <summary>Game time, advanced by Engine.Step.</summary>
    public static class Time
    {
        public static float time { get { return (float)Engine.s_time; } }
        public static float deltaTime { get; internal set; }
    }
}
