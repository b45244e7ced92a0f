/*
 * Extends the gaze button so a tracked hand can also fire it. Trigger callbacks sample each hand's
 * position and record the peak hand speed and the last contact time. Update accumulates contact
 * time while that contact is recent and the interaction manager is enabled. IsFiringInput fires
 * when both the peak speed and the contact time exceed their thresholds.
 */
using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.Avateering.Collisions;

namespace Valrito.ToachMove
{
    public class PushableButton : GazeButton
    {
        private GazeInteractionManager m_gazeInteractionManager;
        /// <summary>
        /// Time.time of the latest hand trigger event; Update treats a gap of more than 0.1 s as
        /// the hand having left.
        /// </summary>
        private float                  m_lastTriggeringTime;
        private float                  m_currentTriggeringTime;
        /// <summary>
        /// One position per hand: index 0 for the avatar's left hand, index 1 for any other
        /// qualifying collider, including objects tagged PlayerHands.
        /// </summary>
        private Vector3[]              m_lastHandPositions;
        private float                  m_lastSpeed;

        [Tooltip("Time necessary to trigger button by hand touch")]
        public float TouchActivationTime  = 0.6f;

        [Tooltip("Speed necessary to trigger button by hand touch")]
        public float TouchActivationSpeed = 3.0f;


        /// <summary>
        /// With the defaults, a hand that at some point moved faster than 3 units/s and stayed in
        /// contact for over 0.6 s fires once; the counters are then cleared, so the next touch
        /// starts from zero.
        /// </summary>
        protected override bool IsFiringInput(bool isLooked)
        {
            // Gaze fires it as any gaze button.
            if (base.IsFiringInput(isLooked)) { return true; }

            // If the button is pushed fast enough and long enough
            if (m_lastSpeed > TouchActivationSpeed && m_currentTriggeringTime > TouchActivationTime)
            {
                // Reset time and return true
                m_currentTriggeringTime = 0.0f;
                m_lastTriggeringTime    = 0.0f;
                m_lastSpeed             = 0.0f;
                return true;
            }

            return false;
        }

        protected override void Reset()
        {
            base.Reset();
            m_lastTriggeringTime    = 0.0f;
            m_currentTriggeringTime = 0.0f;
            m_lastSpeed             = 0.0f;
        }

        protected override void Awake()
        {
            base.Awake();
            m_lastHandPositions = new Vector3[2];
            m_gazeInteractionManager = FindObjectOfType<GazeInteractionManager>();
        }

        protected override void Update()
        {
            base.Update();

            // Update the time for which the user has been pressing this button
            if (!m_gazeInteractionManager.Enabled || Time.time - m_lastTriggeringTime > 0.1f)
            {
                // A disabled manager, or more than 0.1 s without a trigger event, ends the contact
                // and drops both counters.
                m_currentTriggeringTime = 0.0f;
                m_lastSpeed             = 0.0f;
            }
            else
            {
                m_currentTriggeringTime += Time.deltaTime;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if(AvatarCollidersProps.IsAvatarHandCollider(other) || other.gameObject.tag == "PlayerHands")
            {
                m_lastHandPositions[AvatarCollidersProps.IsAvatarLeftHandCollider(other) ? 0 : 1] = other.transform.position;
                m_lastTriggeringTime = Time.time;
            }
        }

        private void OnTriggerStay(Collider other)
        {
            if (AvatarCollidersProps.IsAvatarHandCollider(other) || other.gameObject.tag == "PlayerHands")
            {
                // If enough time has passed since the last sample
                if (Time.time - m_lastTriggeringTime > 1.0f / 150.0f)
                {
                    // Speed is the distance moved since the last sample divided by the time
                    // elapsed; intervals under 1/150 s update the position but are not measured.
                    // For example, 0.05 units in 0.01 s gives 5 units/s.
                    m_lastSpeed = Mathf.Max(m_lastSpeed, (other.transform.position - m_lastHandPositions[ AvatarCollidersProps.IsAvatarLeftHandCollider(other) ? 0 : 1]).magnitude / (Time.time - m_lastTriggeringTime));
                }
                m_lastHandPositions[AvatarCollidersProps.IsAvatarLeftHandCollider(other) ? 0 : 1] = other.transform.position;
                m_lastTriggeringTime = Time.time;
            }
        }
    }
}
