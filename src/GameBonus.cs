using UnityEngine;

namespace Valrito.ToachMove
{
    /// <summary>
    /// A class that derives from this one is one of the bonuses that can be collected during the game.
    /// </summary>
    public abstract class GameBonus : MonoBehaviour
    {
        /// <summary>
        /// Activates a certain bonus.
        /// Parameters may change depending on bonus type.
        /// </summary>
        /// <param name="param">Activation function parameters</param>
        public abstract void ActivateBonus(object param);
    }
}
