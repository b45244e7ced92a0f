namespace Valrito.ToachMove
{
    /// <summary>
    /// Options of the player, chosen in the menu. Being a plain object, it outlives the reload of the
    /// scene.
    /// </summary>
    public class PlayerData
    {
        private static PlayerData s_instance;

        public static PlayerData Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new PlayerData();

                return s_instance;
            }
        }

        /// <summary>
        /// Name under which the scores go to the score list
        /// </summary>
        public string PlayerName = "Player";

        /// <summary>
        /// Duration of a game, in seconds
        /// </summary>
        public int GameTime = 120;

        /// <summary>
        /// Sex of the avatar: true is female
        /// </summary>
        public bool PlayerSex;
    }
}
