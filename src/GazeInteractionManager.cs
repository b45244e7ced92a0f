using UnityEngine;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Finds, each frame, the gaze element that the main camera looks at. It looks at nothing while
    /// disabled.
    /// </summary>
    public class GazeInteractionManager : MonoBehaviour
    {
        private GazeInteractibleElement m_lookedElement;

        /// <summary>
        /// Whether gaze interactions are on; the same value as the behaviour's enabled
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Element the player is looking at, null if none
        /// </summary>
        public GazeInteractibleElement LookedElement
        {
            get { return enabled ? m_lookedElement : null; }
        }

        void Update()
        {
            RaycastHit hit;
            Transform gazeTransform = Camera.main.transform;
            m_lookedElement = Physics.Raycast(gazeTransform.position, gazeTransform.forward, out hit) ?
                hit.collider.GetComponent<GazeInteractibleElement>() :
                null;
        }
    }
}
