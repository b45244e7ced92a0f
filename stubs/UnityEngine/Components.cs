// Stand-in for the Unity engine (UnityEngine): plain components and assets (Renderer, Material,
// TextMesh, Camera, Animator, AudioSource, AudioClip) and the inspector attributes.
// Written for this project; not Unity's code. Nothing is drawn or played: each keeps its values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }

        /// <summary>A copy of source.</summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;

        /// <summary>Every material here has a main colour, "_Color".</summary>
        public bool HasProperty(string propertyName) { return propertyName == "_Color"; }
    }

    public class Renderer : Component
    {
        Material m_material;
        [RunState] bool m_ownsMaterial;

        /// <summary>The first read gives this renderer its own copy of the material it was given by a clone; a set material is its own.</summary>
        public Material material
        {
            get
            {
                if (!m_ownsMaterial && m_material != null)
                {
                    m_material = new Material(m_material);
                    m_ownsMaterial = true;
                }
                return m_material;
            }
            set { m_material = value; m_ownsMaterial = true; }
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }
    }

    public class Animator : Behaviour
    {
        [RunState] readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        /// <summary>Stand-in only: every trigger set, in order.</summary>
        [RunState] public List<string> Triggers = new List<string>();

        public void SetTrigger(string name) { Triggers.Add(name); }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { return m_floats.TryGetValue(name, out float value) ? value : 0; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        [field: RunState] public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    /// <summary>Documents a needed component; this stand-in adds nothing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
