using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Score list of the games played, best first. The list is kept across the reload of the scene.
    /// </summary>
    public class ScoresManager : MonoBehaviour
    {
        [Tooltip("Text mesh showing the score list")]
        public TextMesh ScoresText;
        [Tooltip("Maximum number of characters of a player name in the score list")]
        public int MaxNameLength = 12;

        private static List<KeyValuePair<string, int>> s_scores = new List<KeyValuePair<string, int>>();

        void Start()
        {
            ShowScores();
        }

        /// <summary>
        /// Adds the score of a game to the list
        /// </summary>
        public void AddScore(string playerName, int score)
        {
            s_scores.Add(new KeyValuePair<string, int>(playerName, score));
            s_scores = s_scores.OrderByDescending(entry => entry.Value).ToList();
            ShowScores();
        }

        /// <summary>
        /// Empties the score list
        /// </summary>
        public void Reset()
        {
            s_scores.Clear();
            ShowScores();
        }

        private void ShowScores()
        {
            ScoresText.text = string.Join("\n", s_scores.Select(entry => string.Format("{0} {1}", entry.Key.Truncate(MaxNameLength), entry.Value)));
        }
    }
}
