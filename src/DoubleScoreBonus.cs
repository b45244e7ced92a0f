/*
 * Activating it starts 10 seconds of GameManager double scoring and matching player flames.
 */
using UnityEngine;
using Valrito.ToachMove;

namespace Valrito.ToachMove
{
    public class DoubleScoreBonus : GameBonus
    {
        public override void ActivateBonus(object param)
        {
            FindObjectOfType<GameManager>().StartDoubleScoreTime(10f);
            FindObjectOfType<Player>().SetTemporaryFlames(10f);
        }
    }
}
