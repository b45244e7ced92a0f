/*
 * Menu and game-flow scene tests. The player's gaze, through Body.LookUntil, picks the menu
 * children: child 0 starts a game, child 1 opens the options panel (child 2), and child 3 starts a
 * restart countdown shown by child 4. The tests check the clock and its notices, the end panel,
 * the score list and the scene reload. PlayGame runs a whole game by gaze so that the list can be
 * checked across games.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valrito.ToachMove.Example;
using Xunit;
using Object = UnityEngine.Object;

namespace Valrito.ToachMove.Tests
{
    public class GameFlowTests : SceneTest
    {
        [Fact]
        public void LookingAtStartStartsAGame()
        {
            Ready();
            // LookUntil returns whether the condition came true; the clock showing marks the start
            // of the game.
            Assert.True(Body.LookUntil(Menu.GetChild(0), () => Game.TimeRemaining.gameObject.activeSelf));

            // Once a game starts, the start, options and restart colliders are off, so gaze can't
            // fire them again.
            Assert.False(Menu.GetChild(0).GetComponent<Collider>().enabled);
            Assert.False(Menu.GetChild(1).GetComponent<Collider>().enabled);
            Assert.Contains("Activated", Menu.GetChild(1).GetComponentInChildren<Animator>().Triggers);
            Assert.False(Menu.GetChild(3).GetComponent<Collider>().enabled);
            Body.Wait(2);
            Assert.NotEmpty(Game.Enemies.GetComponentsInChildren<SimpleEnemy>());
            // SceneTest sets a 60 s game, so about 1.2 s after the start the clock should read
            // between 50 and 59.
            Assert.InRange(Game.TimeRemaining.CurrentTime, 50, 59);
        }

        [Fact]
        public void OptionsSetThePlayerDataOfTheNextGame()
        {
            Ready();
            Assert.True(Body.LookUntil(Menu.GetChild(1), () => Menu.GetChild(2).gameObject.activeSelf));
            Engine.Step(Body.FrameTime);
            // Opening the options shows a game time of 120, and the text boxes then overwrite the
            // name and the time.
            Assert.Equal(120, PlayerData.Instance.GameTime);
            GazeTextBox[] boxes = Menu.GetChild(2).GetComponentsInChildren<GazeTextBox>();
            boxes[0].Text = "Bob";
            boxes[1].Text = "7";
            Assert.Equal("Bob", boxes[0].GetComponentInChildren<TextMesh>().text);
            Assert.True(Body.LookUntil(Menu.GetChild(2).GetChild(3), () => PlayerData.Instance.PlayerSex));

            Assert.True(Body.LookUntil(Menu.GetChild(0), () => Game.TimeRemaining.gameObject.activeSelf));
            // The typed "7" becomes a 7 s game. After 10 s that game has ended and its zero score
            // is listed under the new name.
            Assert.Equal(7, Game.TimeRemaining.CurrentTime, 1);
            Body.Wait(10);
            Assert.Equal("Bob 0", Game.Scores.ScoresText.text);
        }

        [Fact]
        public void ClockShowsMilestonesThenTheFinalScoreAndEndsTheGame()
        {
            PlayerData.Instance.GameTime = 40;
            Ready();
            Game.StartGame();
            Game.Score = 1234;
            Text notice = Game.TimeRemaining.transform.GetChild(0).GetChild(0).GetComponent<Text>();
            Text finalScore = Game.TimeRemaining.transform.GetChild(1).GetChild(1).GetComponent<Text>();
            var notices = new List<string>();

            // Only a change of text is recorded while the notice is shown, so each milestone
            // counts once. A 40 s game gives the 30 s notice, then one notice each second from 5
            // down.
            while (Game.TimeRemaining.CurrentTime > 0)
            {
                Engine.Step(Body.FrameTime);
                if (notice.gameObject.activeInHierarchy && (notices.Count == 0 || notices[notices.Count - 1] != notice.text))
                    notices.Add(notice.text);
            }
            Assert.Equal(new[] { "30 Seconds remaining", "5 Seconds remaining", "4 Seconds remaining", "3 Seconds remaining",
                "2 Seconds remaining", "1 Second remaining" }, notices);
            Assert.Equal("Final score: " + Game.Score, finalScore.text);
            // At zero the enemies are still active; 2.1 s later the final score has fully faded
            // in, both managers are off and start is clickable again.
            Assert.True(Game.Enemies.gameObject.activeSelf);

            Body.Wait(2.1f);
            Assert.Equal(1, finalScore.color.a, 3);
            Assert.False(Game.Enemies.gameObject.activeSelf);
            Assert.False(Game.Bonuses.gameObject.activeSelf);
            Assert.True(Menu.GetChild(0).GetComponent<Collider>().enabled);
        }

        [Fact]
        public void ScoreListKeepsEachGameBestFirstUntilCleared()
        {
            // 3 s games keep each PlayGame short, well within the minute that WaitUntil allows.
            PlayerData.Instance.GameTime = 3;
            Ready();
            PlayGame("Christopher Robin", 500);
            PlayGame("Bob", 1500);
            // The better game comes first. The second name shows only as "Christopher", and 500
            // has an extra leading space so it lines up under 1500.
            Assert.Equal("Bob 1500\nChristopher  500", Game.Scores.ScoresText.text);

            Assert.True(Body.LookUntil(Menu.GetChild(1), () => Menu.GetChild(2).gameObject.activeSelf));
            // Child 4 of the options panel empties the list.
            Assert.True(Body.LookUntil(Menu.GetChild(2).GetChild(4), () => Game.Scores.ScoresText.text == ""));
        }

        /// <summary>Starts a game by looking at the start button and plays it to its end with a score.</summary>
        static void PlayGame(string playerName, int score)
        {
            PlayerData.Instance.PlayerName = playerName;
            Assert.True(Body.LookUntil(Menu.GetChild(0), () => Game.Enemies.gameObject.activeSelf));
            // Looking away keeps the gaze off the start button for the rest of the game.
            LookAway();
            Game.Score = score;
            // The managers going inactive marks the end of the game, so the set score has been
            // recorded by then.
            WaitUntil(() => !Game.Enemies.gameObject.activeSelf);
        }

        [Fact]
        public void RestartCountsDownAndRebuildsTheScene()
        {
            Ready();
            Game.Scores.AddScore("Ann", 700);
            GameMenu menu = Menu.GetComponent<GameMenu>();
            // Gaze starts the restart countdown, the same as a push would.
            Assert.True(Body.LookUntil(Menu.GetChild(3), () => Menu.GetChild(4).gameObject.activeSelf));
            TextMesh countdown = Menu.GetChild(4).GetComponentInChildren<TextMesh>();

            // During the countdown gaze is off and the pushable restart button is disabled.
            Assert.False(Object.FindObjectOfType<GazeInteractionManager>().Enabled);
            Assert.False(Menu.GetChild(3).GetComponent<PushableButton>().enabled);
            Assert.Equal("Re-initializing game in 20s...", countdown.text);
            // At 19.2 s the text reads 01s and the menu still exists; 1 s later it has been
            // destroyed and a scene with the same name is active.
            Body.Wait(19.2f);
            Assert.Equal("Re-initializing game in 01s...", countdown.text);
            Assert.True(menu != null);

            Body.Wait(1);
            Assert.True(menu == null);
            Assert.Equal(GameScene.Name, SceneManager.GetActiveScene().name);
            // The score added before the restart is still listed after the reload.
            Assert.Equal("Ann 700", Game.Scores.ScoresText.text);
        }
    }
}
