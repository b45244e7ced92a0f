/*
 * On Start, after the base start logic, writes Label into the first TextMesh found under the
 * element.
 */
using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.Avateering.Collisions;

namespace Valrito.ToachMove
{
    public class GazeButton : GazeInterAnimatedElement
    {
        [Tooltip("Label of the button")]
        public string Label;

        protected override void Start()
        {
            base.Start();
            GetComponentInChildren<TextMesh>().text = Label;
        }
    }
}
