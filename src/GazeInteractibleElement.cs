using UnityEngine;
using UnityEngine.Events;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Element that the player activates by looking at it. After a reset it ignores gaze for DeadTime;
    /// then, looked at for InteractionTime, it gets activated and, after DeactivationTime, deactivated
    /// and in dead time again.
    /// </summary>
    public class GazeInteractibleElement : MonoBehaviour
    {
        [Tooltip("Time after a reset or a deactivation during which the element ignores gaze, in seconds")]
        public float DeadTime = 1;
        [Tooltip("Time for which the element has to be looked at to get activated, in seconds")]
        public float InteractionTime = 2;
        [Tooltip("Time after which an activated element gets deactivated, in seconds")]
        public float DeactivationTime = 1;
        [Tooltip("Event raised when the player activates the element")]
        public UnityEvent OnActivated = new UnityEvent();

        protected float m_timeSinceLastStatusChange;

        private GazeInteractionManager m_gazeManager;
        private bool m_isInDeadTime;
        private bool m_isActivated;
        private bool m_isLooked;

        protected virtual void Start()
        {
            m_gazeManager = FindObjectOfType<GazeInteractionManager>();
            Reset();
        }

        protected virtual void Update()
        {
            m_timeSinceLastStatusChange += Time.deltaTime;

            if (m_isInDeadTime)
                DeadTimeUpdate();
            else if (m_isActivated)
                ActivatedUpdate();
            else if (m_isLooked)
                LookedUpdate();
            else
                NonLookedUpdate();
        }

        protected virtual void DeadTimeUpdate()
        {
            if (m_timeSinceLastStatusChange >= DeadTime)
            {
                m_isInDeadTime = false;
                m_timeSinceLastStatusChange = 0;
            }
        }

        protected virtual void LookedUpdate()
        {
            FollowGaze();
        }

        protected virtual void NonLookedUpdate()
        {
            FollowGaze();
        }

        protected virtual void ActivatedUpdate()
        {
            if (m_timeSinceLastStatusChange >= DeactivationTime)
                Deactivate();
        }

        /// <summary>
        /// Activates the element
        /// </summary>
        /// <param name="fromOutside">True if the activation comes from code and not from the player: no event is raised</param>
        protected virtual void Activate(bool fromOutside = false)
        {
            m_isActivated = true;
            m_timeSinceLastStatusChange = 0;

            if (!fromOutside)
                OnActivated.Invoke();
        }

        /// <summary>
        /// Deactivates the element, which goes in dead time
        /// </summary>
        /// <param name="fromOutside">True if the deactivation comes from code and not from the player</param>
        protected virtual void Deactivate(bool fromOutside = false)
        {
            m_isActivated = false;
            m_isLooked = false;
            m_isInDeadTime = true;
            m_timeSinceLastStatusChange = 0;
        }

        protected virtual void Reset()
        {
            m_isActivated = false;
            m_isLooked = false;
            m_isInDeadTime = true;
            m_timeSinceLastStatusChange = 0;
        }

        protected virtual void SetIsLooked(bool newLookedStatus)
        {
            m_isLooked = newLookedStatus;
            m_timeSinceLastStatusChange = 0;
        }

        /// <summary>
        /// True when the input of the player activates the element: here, when it has been looked at
        /// for InteractionTime
        /// </summary>
        protected virtual bool IsFiringInput(bool isLooked)
        {
            return isLooked && m_timeSinceLastStatusChange >= InteractionTime;
        }

        /// <summary>
        /// Activates the element if the input fires, otherwise follows whether the player looks at it
        /// </summary>
        private void FollowGaze()
        {
            if (IsFiringInput(m_isLooked))
                Activate();
            else if ((m_gazeManager.LookedElement == this) != m_isLooked)
                SetIsLooked(!m_isLooked);
        }
    }
}
