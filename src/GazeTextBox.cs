/*
 * Keeps a string for a gaze input element and copies it into the first TextMesh on the object or
 * its children. Each set sends the element to the OnValueChanged listeners.
 */
using UnityEngine;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Input element holding a text, shown in its child TextMesh.
    /// </summary>
    public class GazeTextBox : GazeInteractibleInputElement
    {
        [Tooltip("Text the box starts with")]
        public string DefaultText;

        private string m_text;

        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value;
                GetComponentInChildren<TextMesh>().text = m_text;
                OnValueChanged.Invoke(this);
            }
        }

        protected override void Start()
        {
            // Start overwrites any Text set before it with DefaultText, and only then base.Start
            // sends the first value.
            m_text = DefaultText;
            GetComponentInChildren<TextMesh>().text = m_text;
            base.Start();
        }
    }
}
