using UnityEngine;
using Valrito.ToachMove;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Combines rage, bigger player and double score, all lasting 8 seconds; keep these durations
    /// matched.
    /// </summary>
    public class RampageBonus : GameBonus
    {
        public override void ActivateBonus(object param)
        {
            //Enemy rage lasts for 8 sec
            FindObjectOfType<EnemiesManager>().StartTemporaryEnemyRage(8f);

            //grow player scale temporarily for 8 sec
            FindObjectOfType<Player>().SetTemporaryScale(2.5f, 8f);

            //player gets 2x score for 8 sec
            FindObjectOfType<GameManager>().StartDoubleScoreTime(8f);
            // Flames accompany double score for the same duration, as in DoubleScoreBonus.
            FindObjectOfType<Player>().SetTemporaryFlames(8f);
        }
    }
}
