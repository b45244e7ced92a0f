using UnityEngine;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Starts and ends the games and keeps the score of the current one.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        [Tooltip("Wall menu of the game")]
        public GameMenu Menu;
        [Tooltip("Manager of the enemies")]
        public EnemiesManager Enemies;
        [Tooltip("Manager of the bonuses")]
        public BonusesManager Bonuses;
        [Tooltip("Manager of the game time")]
        public TimeRemainingManager TimeRemaining;
        [Tooltip("Score list of the games played")]
        public ScoresManager Scores;

        private float m_doubleScoreEndTime;

        /// <summary>
        /// Score of the current game
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// Factor by which the score of each killing gets multiplied: 2 during double score time, 1
        /// otherwise
        /// </summary>
        public int ScoreMultiplier
        {
            get { return Time.time < m_doubleScoreEndTime ? 2 : 1; }
        }

        /// <summary>
        /// Doubles the score of each killing for some time
        /// </summary>
        /// <param name="time">Time of double score, in seconds</param>
        public void StartDoubleScoreTime(float time)
        {
            m_doubleScoreEndTime = Mathf.Max(m_doubleScoreEndTime, Time.time + time);
        }

        /// <summary>
        /// Starts a new game: hides the menu and starts enemies, bonuses and game time.
        /// </summary>
        public void StartGame()
        {
            Score = 0;
            Menu.Hide();

            TimeRemaining.gameObject.SetActive(true);
            TimeRemaining.Reset();
            Enemies.gameObject.SetActive(true);
            Enemies.Reset();
            Bonuses.gameObject.SetActive(true);
            Bonuses.Reset();
        }

        /// <summary>
        /// Ends the current game: stops enemies and bonuses, puts the score in the score list and
        /// shows the menu again.
        /// </summary>
        public void GameOver()
        {
            Enemies.gameObject.SetActive(false);
            Bonuses.gameObject.SetActive(false);
            Scores.AddScore(PlayerData.Instance.PlayerName, Score);
            Menu.Show();
        }
    }
}
