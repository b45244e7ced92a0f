using UnityEngine;
using UnityEngine.Events;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Gaze element holding a value: each activation flips IsActive. Each new value is sent to the
    /// listeners, the first one at start.
    /// </summary>
    public class GazeInteractibleInputElement : GazeInteractibleElement
    {
        [Tooltip("Whether the element is on")]
        public bool IsActive;
        [Tooltip("Event raised with the element each time its value changes")]
        public UnityEvent<GazeInteractibleInputElement> OnValueChanged = new UnityEvent<GazeInteractibleInputElement>();

        protected override void Start()
        {
            base.Start();
            OnValueChanged.Invoke(this);
        }

        protected override void Activate(bool fromOutside = false)
        {
            IsActive = !IsActive;
            base.Activate(fromOutside);

            if (!fromOutside)
                OnValueChanged.Invoke(this);
        }
    }
}
