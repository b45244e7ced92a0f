// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour
// and coroutines. Written for this project from the way its scripts call the engine; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null.</summary>
    public class Object
    {
        static int s_lastId;
        readonly int m_id = ++s_lastId;
        string m_name = "";
        internal bool m_destroyed;

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_name; }
            set { if (this is Component c) c.gameObject.name = value; else m_name = value; }
        }

        public int GetInstanceID() { return m_id; }

        /// <summary>Destroys the object at the end of the current frame (or of the next one, outside a frame).</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.s_toDestroy.Add(obj);
        }

        /// <summary>Clones a GameObject, or the GameObject of a component and returns the clone's matching component.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Instantiate(original);
        }

        /// <summary>The first T (class or interface) on an object active in the hierarchy, in creation order.</summary>
        public static T FindObjectOfType<T>()
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public static T[] FindObjectsOfType<T>()
        {
            var found = new List<T>();
            foreach (Component c in Engine.s_components)
                if (c is T t && !c.m_destroyed && c.gameObject.activeInHierarchy) found.Add(t);
            return found.ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_destroyed, bNull = b is null || b.m_destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }

    /// <summary>An object of the scene: a transform, components and children.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;

        public GameObject() : this("New Game Object") { }

        /// <summary>Joins the scene as an active root.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.s_objects.Add(this);
            transform = new Transform();
            Engine.Attach(this, transform);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Activation runs Awake where still due; deactivation stops the coroutines below.</summary>
        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            Engine.HierarchyChanged(this);
        }

        /// <summary>Adds a component; a behaviour's Awake runs at once if this object is active.</summary>
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Engine.Attach(this, c);
            if (c is MonoBehaviour m && activeInHierarchy) Engine.Awake(m);
            return c;
        }

        /// <summary>The first component that is a T (class or interface), active or not.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Self first, then depth first in child order; objects inactive in the hierarchy are skipped.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> found)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.m_components)
                if (c is T t) found.Add(t);
            foreach (Transform child in g.transform.m_children)
                Collect(child.gameObject, found);
        }
    }

    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>A game script: gets Awake, Start, Update and the physics messages, and runs coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started;

        /// <summary>Runs the routine to its first yield at once; returns null if the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        /// <summary>Starts the IEnumerator method of that name (public or not), recorded under the name.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Engine.Call(this, methodName);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        /// <summary>Stops the coroutines this behaviour started under that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.s_coroutines)
                if (ReferenceEquals(c.m_owner, this) && c.m_name == methodName) c.m_done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.s_coroutines)
                if (ReferenceEquals(c.m_owner, this)) c.m_done = true;
        }
    }

    /// <summary>A running coroutine; yielding it waits until it has ended.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_name;
        internal bool m_done;
        internal long m_frame;                       // frame of its last step
        internal double m_resumeAt;                  // game time it waits for
        internal Coroutine m_waitFor;                // coroutine it waits for

        internal Coroutine() { }
    }

    /// <summary>Yielded from a coroutine: resumes once that much game time has passed.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
}
