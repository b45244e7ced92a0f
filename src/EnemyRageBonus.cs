using UnityEngine;

namespace Valrito.ToachMove
{
    public class EnemyRageBonus : GameBonus
    {
        /// <summary>
        /// Enemy rage lasts for 7.5 sec
        /// </summary>
        public override void ActivateBonus(object param)
        {
            // The param argument is ignored; the duration is fixed here.
            FindObjectOfType<EnemiesManager>().StartTemporaryEnemyRage(7.5f);
        }
    }
}
