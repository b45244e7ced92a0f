// Stand-in for the Unity engine (UnityEngine): the UI, events, scenes and image-effects namespaces.
// Written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Calls its listeners, in the order added.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Stand-in only: the host registers the code that builds a scene under its name.</summary>
        public static void RegisterScene(string name, Action build) { Engine.s_scenes[name] = build; }

        public static Scene GetActiveScene() { return new Scene { name = Engine.s_activeScene }; }

        /// <summary>
        /// Makes name the active scene, destroys every object and runs its builder: at once outside a frame,
        /// at the end of the frame (after its destroys) during Engine.Step.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (Engine.s_inStep) Engine.s_pendingScene = name;
            else Engine.LoadScene(name);
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>The camera's bloom effect: a plain behaviour.</summary>
    public class Bloom : UnityEngine.MonoBehaviour { }
}
