/*
 * Drives gaze feedback through an Animator. Activation and reset fire the Activated and Reset
 * triggers, and gaze changes flip the ActivationSpeed float between 1 and -1. The per-state
 * updates and Deactivate do nothing, leaving progress to the Animator's own clock.
 */
using UnityEngine;

namespace Valrito.ToachMove
{
    public class GazeAnimatedModelAnimation : GazeAnimation
    {
        [Tooltip("Animator controller of the element")]
        public Animator AnimatorController;

        public override void DeadTimeUpdate(float stateTimeFactor)
        {
        }

        public override void LookedUpdate(float stateTimeFactor)
        {
        }

        public override void NonLookedUpdate(float stateTimeFactor)
        {
        }

        public override void ActivatedUpdate(float stateTimeFactor)
        {
        }

        public override void Activate()
        {
            AnimatorController.SetTrigger("Activated");
        }

        public override void Deactivate()
        {
        }

        public override void Reset()
        {
            AnimatorController.SetTrigger("Reset");
        }

        public override void IsLookedChanged(bool lookedStatus)
        {
            // Set once per gaze change rather than per frame; the Animator keeps the value until
            // the next change.
            if (lookedStatus) { AnimatorController.SetFloat("ActivationSpeed", 1); }
            else              { AnimatorController.SetFloat("ActivationSpeed", -1); }
        }
    }
}
