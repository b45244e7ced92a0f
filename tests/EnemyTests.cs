/*
 * Scene tests for the enemies and bonuses. Each test starts from the fresh scene that SceneTest
 * sets up, starts a game, plays frames through Body.Wait, WaitUntil or Engine.Step, and checks the
 * enemies or bonuses managers' children, the enemies' state, and the player and score effects.
 * Because Transform enumeration takes a snapshot of the children, Cast<Transform>() stays valid
 * while frames add or destroy objects.
 */
using System;
using System.Linq;
using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.Avateering;
using ValriTo.ImmotionRoom.TrackingService.DataClient.Model;
using Valrito.ToachMove.Example;
using Xunit;
using Object = UnityEngine.Object;

namespace Valrito.ToachMove.Tests
{
    public class EnemyTests : SceneTest
    {
        [Fact]
        public void EnemiesSpawnInPairsThroughPortalsAndRageShortensTheInterval()
        {
            // The three waits put the checks at 1.05 s, 1.6 s and 2.3 s into the game; spawns come
            // in pairs, and only one of each pair carries a SimpleEnemy.
            Ready();
            Game.StartGame();
            Body.Wait(1.05f);
            Assert.Single(Game.Enemies.transform.Cast<Transform>(), child => child.GetComponent<SimpleEnemy>() != null);
            Assert.Equal(2, Game.Enemies.transform.childCount);
            // At 1.6 s a second pair has joined, so there are 4 children.
            Body.Wait(0.55f);
            Assert.Equal(4, Game.Enemies.transform.childCount);
            Body.Wait(0.7f);

            // By 2.3 s only the two SimpleEnemy objects are still found under the manager,
            // whatever the child count is.
            SimpleEnemy[] enemies = Game.Enemies.GetComponentsInChildren<SimpleEnemy>();
            Assert.Equal(2, enemies.Length);
            EnemyGenerationData data = Game.Enemies.SpawnableEnemies[0];
            foreach (SimpleEnemy enemy in enemies)
            {
                // Dimension.ToInt() indexes the per-dimension arrays of the first spawnable entry,
                // so scale, interactable time and score must all come from the same slot.
                int dimension = enemy.Dimension.ToInt();
                Assert.Equal(data.ScalesForDims[dimension], enemy.transform.localScale.x);
                Assert.Equal(data.InteractibleTimeForDims[dimension], enemy.InteractableTime);
                Assert.Equal(data.ScoresForDims[dimension], enemy.Score);
                Assert.InRange(enemy.transform.position.x, -2, 2);
                Assert.InRange(enemy.transform.position.z, -2, 2);
            }

            // Rage for 2 s swaps the spawn interval range from (2, 4) to (0.25, 0.65), and at 2.1
            // s it is back.
            Game.Enemies.StartTemporaryEnemyRage(2);
            Assert.Equal(new Vector2(0.25f, 0.65f), Game.Enemies.SpawnTime);
            Body.Wait(2.1f);
            Assert.Equal(new Vector2(2, 4), Game.Enemies.SpawnTime);
        }

        [Fact]
        public void TronCandiesFlyInFromTheShipsInTurnAndCanBeHitOnArrival()
        {
            // This test clears the engine and builds the scene with GameScene.Build(true) rather
            // than the Load done by SceneTest, so it redoes the standing pose and the look-away.
            Engine.Clear();
            GameScene.Build(true);
            Body.Stand();
            LookAway();
            Ready();
            Game.StartGame();
            Transform[] ships = Object.FindObjectOfType<MotherStarshipsManager>().transform.Cast<Transform>().ToArray();

            for (int i = 0; i < 2; i++)
            {
                TronCandyEnemy candy = null;
                // ElementAtOrDefault(i) gives null until at least i + 1 candies exist, so the i-th
                // pass waits for the i-th candy.
                WaitUntil(() => (candy = Game.Enemies.GetComponentsInChildren<TronCandyEnemy>().ElementAtOrDefault(i)) != null);
                Engine.Step(Body.FrameTime);
                // Candy i must appear within 0.5 of ship i, which means the ships hand candies out
                // in turn.
                Assert.InRange(Vector3.Distance(ships[i].position, candy.transform.position), 0, 0.5f);
                Assert.Same(Game.Enemies.SpawningHeightMaterials[candy.HeightPositioning], candy.ColoredParts[0].material);
                Assert.Equal(2, candy.transform.childCount);
                Assert.False(candy.IsInteractable);
            }

            // The first candy is not interactable when it appears, so the test waits for it to
            // become hittable. After the hit it must be dead and show material slot 3.
            TronCandyEnemy arrived = Game.Enemies.GetComponentsInChildren<TronCandyEnemy>()[0];
            WaitUntil(() => arrived.IsInteractable);
            Hit(arrived);
            Assert.True(arrived.IsDead);
            Assert.Same(Game.Enemies.SpawningHeightMaterials[3], arrived.ColoredParts[0].material);
        }

        [Fact]
        public void PhantomLeftAloneFadesFliesAwayAndGoesWithNoScore()
        {
            Ready();
            Game.StartGame();
            // The phantom is never hit, so its timeline runs out: at InteractableTime - 1 it is
            // half faded, 2 s later it is no longer hittable, has risen and is almost clear, and 3
            // s after that it is gone.
            SimpleEnemy phantom = NextEnemy();
            Material material = phantom.GetComponent<Renderer>().material;
            float height = phantom.transform.position.y;

            Body.Wait(phantom.InteractableTime - 1);
            Assert.InRange(material.color.a, 0.3f, 0.9f);
            Body.Wait(2);
            Assert.False(phantom.IsInteractable);
            Assert.True(phantom.transform.position.y > height);
            Assert.InRange(material.color.a, 0, 0.3f);
            Body.Wait(3);
            // The check uses == rather than is, so a destroyed object compares equal to null.
            Assert.True(phantom == null);
            Assert.Equal(0, Game.Score);
        }

        [Fact]
        public void HandKillsAnEnemyOnceAndShowsItsDeathEffect()
        {
            Ready();
            Game.StartGame();
            // With double score running, the game score is twice the enemy's score. The death
            // effect's score text still shows the plain score, with "x2" beside it.
            Game.StartDoubleScoreTime(30);
            SimpleEnemy enemy = NextEnemy();

            Hit(enemy);
            Assert.True(enemy.IsDead);
            Assert.Equal(2 * enemy.Score, Game.Score);
            // The enemy is gone one frame after the hit.
            Engine.Step(Body.FrameTime);
            Assert.True(enemy == null);

            DeathEffect effect = Object.FindObjectOfType<DeathEffect>();
            AudioSource audio = effect.GetComponent<AudioSource>();
            Assert.True(audio.isPlaying);
            Assert.Same(effect.DeathAudio, audio.clip);
            Assert.Equal(enemy.Score.ToString(), effect.ScoreVisualizer.text);
            Assert.Equal("x2", effect.ScoreMultiplierVisualizer.text);
            Assert.Equal(Color.yellow.g, effect.ScoreMultiplierVisualizer.color.g);
            // The effect lives for ShowTime; 0.1 s more leaves room for the last frame.
            Body.Wait(effect.ShowTime + 0.1f);
            Assert.True(effect == null);
        }

        [Fact]
        public void BonusesSpawnOneACycleThroughTheirPortal()
        {
            Ready();
            Game.StartGame();
            // A bonus spawn adds two children, and child 0 carries the bonus. It stays inactive
            // until, 0.65 s later, it is active and only one child is left.
            WaitUntil(() => Game.Bonuses.transform.childCount == 2);
            SimpleEnemy bonus = Game.Bonuses.transform.GetChild(0).GetComponent<SimpleEnemy>();
            Assert.False(bonus.gameObject.activeSelf);
            Assert.Equal(SimpleEnemyDimStatus.Mid, bonus.Dimension);
            Assert.NotNull(bonus.GetComponent<GameBonus>());

            Body.Wait(0.65f);
            Assert.True(bonus.gameObject.activeSelf);
            Assert.Equal(1, Game.Bonuses.transform.childCount);
        }

        [Theory]
        [InlineData(0, true, false, false, 5.5f)]
        [InlineData(1, false, true, false, 10)]
        [InlineData(2, false, false, true, 7.5f)]
        [InlineData(3, true, true, true, 8)]
        public void HitBonusDoesWhatItSays(int type, bool bigger, bool doubleScore, bool rage, float time)
        {
            // For example, row 3 with time 8 checks at 7.7 s that all three effects are on, then
            // at 10.3 s that all are off.
            Ready();
            Game.StartGame();
            // No other bonus spawns to meet the grown player.
            Game.Bonuses.gameObject.SetActive(false);
            // The bonus is instantiated straight from the spawnable list at a fixed point, instead
            // of waiting for a spawn.
            SimpleEnemy bonus = Object.Instantiate(Game.Bonuses.SpawnableBonuses[type].Enemy[1]);
            bonus.transform.position = new Vector3(1.5f, 1, 1.5f);
            Engine.Step(Body.FrameTime);
            Hit(bonus);
            Assert.True(bonus.IsDead);

            Body.Wait(time - 0.3f);
            // The precision argument rounds both values to that many decimals, so a scale still
            // ramping near 2.5 passes.
            Assert.Equal(bigger ? 2.5f : 1, Object.FindObjectOfType<Player>().transform.localScale.x, 1);
            Assert.Equal(doubleScore ? 2 : 1, Game.ScoreMultiplier);
            // Double score puts one flame on each of the four ends.
            Assert.Equal(doubleScore ? 4 : 0, Flames());
            Assert.Equal(rage ? 0.25f : 2, Game.Enemies.SpawnTime.x);

            Body.Wait(2.6f);
            Assert.Equal(1, Object.FindObjectOfType<Player>().transform.localScale.x, 3);
            Assert.Equal(1, Game.ScoreMultiplier);
            Assert.Equal(0, Flames());
            Assert.Equal(2, Game.Enemies.SpawnTime.x);
        }

        /// <summary>Flames on the hands and feet of the avatar shown (the male one).</summary>
        static int Flames()
        {
            BodyAvatarer shown = Object.FindObjectOfType<Player>().GetComponentsInChildren<BodyAvatarer>()[1];
            TrackingServiceBodyJointTypes[] ends = { TrackingServiceBodyJointTypes.LeftHand, TrackingServiceBodyJointTypes.RightHand,
                TrackingServiceBodyJointTypes.LeftFoot, TrackingServiceBodyJointTypes.RightFoot };
            // Each joint's children are snapshotted and counted by name; the sum is 0 to 4.
            return ends.Sum(joint => shown.GetJointTransform(joint).Cast<Transform>().Count(child => child.name == "Flames(Clone)"));
        }
    }
}
