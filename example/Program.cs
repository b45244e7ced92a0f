// The start: loads the game's scene and plays one game as the tracking service, the headset and the
// player's body would, printing what the game shows. Usage: dotnet run --project example -- [NAME] [SECONDS]
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using ValriTo.ImmotionRoom.TrackingService.DataClient.Model;

namespace Valrito.ToachMove.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string playerName = args.Length > 0 ? args[0] : "Player";
            string gameTime = args.Length > 1 ? args[1] : "60";

            GameScene.Load();
            Body.Stand();
            Body.Wait(0.5f);
            Body.Calibrate();

            Transform menu = Object.FindObjectOfType<GameMenu>().transform;
            Body.LookUntil(menu.GetChild(1), () => menu.GetChild(2).gameObject.activeSelf);
            Body.Wait(0.1f);
            GazeTextBox[] boxes = menu.GetChild(2).GetComponentsInChildren<GazeTextBox>();
            boxes[0].Text = playerName;
            boxes[1].Text = gameTime;
            Console.WriteLine("Options: name {0}, game time {1} s", PlayerData.Instance.PlayerName, PlayerData.Instance.GameTime);

            var time = Object.FindObjectOfType<GameManager>().TimeRemaining;
            Body.LookUntil(menu.GetChild(0), () => time.gameObject.activeSelf);
            Console.WriteLine("Game started");
            Play(time);

            Console.WriteLine("Score list:");
            Console.WriteLine(Object.FindObjectOfType<ScoresManager>().ScoresText.text);
        }

        /// <summary>
        /// Hits each enemy and bonus as it appears, until the game is over, printing what the game shows.
        /// </summary>
        static void Play(TimeRemainingManager time)
        {
            var game = Object.FindObjectOfType<GameManager>();
            Text notice = time.transform.GetChild(0).GetChild(0).GetComponent<Text>();
            Text finalScore = time.transform.GetChild(1).GetChild(1).GetComponent<Text>();
            var countedEffects = new HashSet<DeathEffect>();
            var shownEffects = new HashSet<DeathEffect>();
            string lastNotice = null;
            int killsTotal = 0;
            bool shownFinalScore = false;

            while (game.Enemies.gameObject.activeSelf)
            {
                var bonuses = new List<SimpleEnemy>();
                foreach (SimpleEnemy enemy in Object.FindObjectsOfType<SimpleEnemy>())
                {
                    if (enemy.GetComponent<GameBonus>() != null)
                        bonuses.Add(enemy);
                    // The player stops hitting once the clock is out.
                    if (enemy.IsInteractable && time.CurrentTime > 0)
                        Body.Reach(enemy.HeightPositioning == 0 ? TrackingServiceBodyJointTypes.RightAnkle : TrackingServiceBodyJointTypes.RightHand,
                            enemy.transform.GetChild(0).position);
                }

                Engine.Step(Body.FrameTime);

                foreach (SimpleEnemy bonus in bonuses)
                    if (bonus.IsDead)
                        Console.WriteLine("{0,5:0.0}s  bonus taken: {1}", Time.time, bonus.GetComponent<GameBonus>().GetType().Name);
                foreach (DeathEffect effect in Object.FindObjectsOfType<DeathEffect>())
                {
                    // Counted as the enemy dies; its texts show from the next frame.
                    if (countedEffects.Add(effect))
                        killsTotal += effect.BasicScore * effect.ScoreMultiplier;
                    if (effect.ScoreVisualizer.text != "" && shownEffects.Add(effect))
                        Console.WriteLine("{0,5:0.0}s  kill: {1} {2}", Time.time, effect.ScoreVisualizer.text, effect.ScoreMultiplierVisualizer.text);
                }
                if (notice.gameObject.activeInHierarchy && notice.text != lastNotice)
                    Console.WriteLine("{0,5:0.0}s  {1}", Time.time, lastNotice = notice.text);
                // The final score is read once, as the end panel fades in; the score list takes the score at the game's end.
                if (finalScore.text != "" && !shownFinalScore)
                {
                    shownFinalScore = true;
                    Console.WriteLine("{0,5:0.0}s  {1} (the kills add up to {2})", Time.time, finalScore.text, killsTotal);
                }
            }
        }
    }
}
