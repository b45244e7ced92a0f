namespace Valrito.ToachMove
{
    /// <summary>
    /// Dimension of an enemy, in the order of EnemyGenerationData's arrays (from littlest version to
    /// biggest one).
    /// </summary>
    public enum SimpleEnemyDimStatus
    {
        Small,
        Mid,
        Big
    }
}
