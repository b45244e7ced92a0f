/*
 * Adds material swaps on top of GazeGrowingAnimation's scaling. Each override runs the base first,
 * then sets every listed renderer to the activated, idle or looked material. Gaze changes swap
 * materials only while m_isObjActive is false, so an activated element keeps its activated
 * material until Deactivate or Reset.
 */
using UnityEngine;

namespace Valrito.ToachMove
{
    class GazeGrowMaterialAnimation : GazeGrowingAnimation
    {
        [Tooltip("Material of the element while it's in idle stage")]
        public Material    IdleMaterial;

        [Tooltip("Material of the element while it's in looked stage")]
        public Material    LookedMaterial;

        [Tooltip("Material of the element while it's in activated stage")]
        public Material    ActivatedMaterial;

        [Tooltip("Reference of the renderers whose material has to be changed")]
        public Renderer[]  RenderersAffected;

        public override void Activate()
        {
            // The base call runs first so that m_isObjActive is already true when a later
            // IsLookedChanged checks it.
            base.Activate();

            foreach (Renderer renderer in RenderersAffected)
            {
                renderer.material = ActivatedMaterial;
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            foreach (Renderer renderer in RenderersAffected)
            {
                renderer.material = IdleMaterial;
            }
        }

        public override void Reset()
        {
            base.Reset();

            foreach (Renderer renderer in RenderersAffected)
            {
                renderer.material = IdleMaterial;
            }
        }

        public override void IsLookedChanged(bool lookedStatus)
        {
            base.IsLookedChanged(lookedStatus);

            foreach (Renderer renderer in RenderersAffected)
            {
                if (!m_isObjActive) { renderer.material = (lookedStatus) ? LookedMaterial : IdleMaterial; }
            }
        }
    }
}
