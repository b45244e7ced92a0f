namespace Valrito.ToachMove
{
    /// <summary>
    /// Conversions between SimpleEnemyDimStatus and the indices of EnemyGenerationData's arrays.
    /// </summary>
    public static class SimpleEnemyDimStatusUtilities
    {
        public static SimpleEnemyDimStatus ToDimStatus(int index)
        {
            return (SimpleEnemyDimStatus)index;
        }

        public static int ToInt(this SimpleEnemyDimStatus dimStatus)
        {
            return (int)dimStatus;
        }
    }
}
