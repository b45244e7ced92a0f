/*
 * Activating this bonus makes the scene's Player grow temporarily, calling SetTemporaryScale with
 * 2.5 and 5.5 seconds.
 */
using UnityEngine;
using Valrito.ToachMove;

namespace Valrito.ToachMove
{
    public class BiggerPlayerBonus : GameBonus
    {
        /// <summary>
        /// Grow the player temporarily
        /// </summary>
        public override void ActivateBonus(object param)
        {
            FindObjectOfType<Player>().SetTemporaryScale(2.5f, 5.5f);
        }
    }
}
