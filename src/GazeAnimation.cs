/*
 * Declares the callbacks a gaze element sends to its visual feedback: one per-frame update per
 * state, each given a progress factor, plus one-off activate, deactivate, reset and looked-status
 * notifications.
 */
using UnityEngine;

namespace Valrito.ToachMove
{
    public abstract class GazeAnimation : MonoBehaviour
    {
        public abstract void DeadTimeUpdate(float stateTimeFactor);
        public abstract void LookedUpdate  (float stateTimeFactor);
        public abstract void NonLookedUpdate(float stateTimeFactor);
        public abstract void ActivatedUpdate(float stateTimeFactor);
        public abstract void Activate();
        public abstract void Deactivate();
        public abstract void Reset();
        public abstract void IsLookedChanged(bool lookedStatus);
    }
}
