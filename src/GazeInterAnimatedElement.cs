/*
 * Connects the gaze state machine inherited from GazeInteractibleElement to the GazeAnimation on
 * the same object, which RequireComponent forces to exist. Each state update gives the animation
 * the time spent in that state divided by that state's duration. Each transition hook informs the
 * animation first, then runs the base logic.
 */
using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.Avateering.Collisions;

namespace Valrito.ToachMove
{
    [RequireComponent(typeof(GazeAnimation))]
    public class GazeInterAnimatedElement : GazeInteractibleElement
    {
        protected GazeAnimation m_gazeAnimation;

        protected virtual void Awake()
        {
            m_gazeAnimation = GetComponent<GazeAnimation>();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void DeadTimeUpdate()
        {
            m_gazeAnimation.DeadTimeUpdate(m_timeSinceLastStatusChange / DeadTime);
            base.DeadTimeUpdate();
        }

        protected override void LookedUpdate()
        {
            // With an InteractionTime of 2 and 0.5 s spent looked at, LookedUpdate receives 0.25;
            // this method does not clamp the ratio.
            m_gazeAnimation.LookedUpdate(m_timeSinceLastStatusChange / InteractionTime);
            base.LookedUpdate();
        }

        protected override void NonLookedUpdate()
        {
            m_gazeAnimation.NonLookedUpdate(m_timeSinceLastStatusChange / DeactivationTime);
            base.NonLookedUpdate();
        }

        protected override void ActivatedUpdate()
        {
            // Activated progress is measured against DeactivationTime, the same length used for
            // the non-looked state.
            m_gazeAnimation.ActivatedUpdate(m_timeSinceLastStatusChange / DeactivationTime);
            base.ActivatedUpdate();
        }

        protected override void Activate(bool fromOutside = false)
        {
            m_gazeAnimation.Activate();
            base.Activate(fromOutside);
        }

        protected override void Deactivate(bool fromOutside = false)
        {
            m_gazeAnimation.Deactivate();
            base.Deactivate(fromOutside);
        }

        protected override void Reset()
        {
            m_gazeAnimation.Reset();
            base.Reset();
        }

        protected override void SetIsLooked(bool newLookedStatus)
        {
            m_gazeAnimation.IsLookedChanged(newLookedStatus);
            base.SetIsLooked(newLookedStatus);
        }
    }
}
