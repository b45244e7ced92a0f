/*
 * Scales the element between its starting size and GrowingFactor times that size as gaze
 * progresses. Being looked at grows it in proportion to the progress factor, and looking away
 * shrinks it back from wherever it had reached. Activation snaps it to full size.
 * m_lastLookedScale holds the size reached while looked at, so the shrink starts from there rather
 * than from full size.
 */
using UnityEngine;

namespace Valrito.ToachMove
{
    class GazeGrowingAnimation : GazeAnimation
    {
        [Tooltip("Defines how much this element should grow at its maximum during the activation animation, wrt the initial dimension")]
        public float GrowingFactor = 1.33f;

        protected Vector3 m_initialScale;
        protected Vector3 m_finalScale;
        protected Vector3 m_lastLookedScale;

        protected bool m_isObjActive;

        /// <summary>
        /// Sizes are captured once here, so later changes to GrowingFactor have no effect; with the
        /// default 1.33, a scale of (1,1,1) grows to (1.33,1.33,1.33).
        /// </summary>
        private void Awake()
        {
            m_initialScale    = transform.localScale;
            m_finalScale      = m_initialScale * GrowingFactor;
            m_lastLookedScale = m_initialScale;
        }

        public override void DeadTimeUpdate(float stateTimeFactor)
        {
            transform.localScale = m_lastLookedScale = m_initialScale;
        }

        public override void LookedUpdate(float stateTimeFactor)
        {
            transform.localScale = m_lastLookedScale = Vector3.Lerp(m_initialScale, m_finalScale, stateTimeFactor);
        }

        public override void NonLookedUpdate(float stateTimeFactor)
        {
            transform.localScale = Vector3.Lerp(m_lastLookedScale, m_initialScale, stateTimeFactor);
        }

        public override void ActivatedUpdate(float stateTimeFactor)
        {
        }

        public override void Activate()
        {
            m_isObjActive        = true;
            transform.localScale = m_lastLookedScale = m_finalScale;
        }

        public override void Deactivate()
        {
            m_isObjActive        = false;
            transform.localScale = m_lastLookedScale = m_initialScale;
        }

        public override void Reset()
        {
            m_isObjActive        = false;
            transform.localScale = m_lastLookedScale = m_initialScale;
        }

        public override void IsLookedChanged(bool lookedStatus)
        {
        }
    }
}
