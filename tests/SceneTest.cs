using System;
using UnityEngine;
using Valrito.ToachMove.Example;
using ValriTo.ImmotionRoom.TrackingService.DataClient.Model;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Valrito.ToachMove.Tests
{
    /// <summary>
    /// Each test starts from the example's scene, loaded anew, with the player standing and looking
    /// at the empty back wall.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected SceneTest()
        {
            Engine.Clear();
            PlayerData.Instance.PlayerName = "Player";
            PlayerData.Instance.GameTime = 60;
            PlayerData.Instance.PlayerSex = false;
            GameScene.Load();
            Body.Stand();
            LookAway();
            Game.Scores.Reset();
        }

        public void Dispose()
        {
            Engine.Clear();
        }

        protected static GameManager Game { get { return Object.FindObjectOfType<GameManager>(); } }
        protected static Transform Menu { get { return Object.FindObjectOfType<GameMenu>().transform; } }

        /// <summary>The tracking starts, the player calibrates and stands until the buttons take gaze.</summary>
        protected static void Ready()
        {
            Body.Calibrate();
            Body.Wait(1.2f);
        }

        protected static void LookAway()
        {
            Camera.main.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
        }

        /// <summary>Looks at an object for some seconds.</summary>
        protected static void Gaze(Component target, float seconds)
        {
            Body.LookAt(target);
            Body.Wait(seconds);
        }

        /// <summary>Plays frames until a condition holds, for a minute at most.</summary>
        protected static void WaitUntil(Func<bool> condition)
        {
            for (int frame = 0; frame < 3600 && !condition(); frame++)
                Engine.Step(Body.FrameTime);
            Xunit.Assert.True(condition());
        }

        protected static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Xunit.Assert.True(expected == actual, expected + " expected, not " + actual);
        }

        /// <summary>The first enemy of the enemies manager that can be hit.</summary>
        protected static SimpleEnemy NextEnemy()
        {
            SimpleEnemy enemy = null;
            WaitUntil(() => (enemy = Array.Find(Game.Enemies.GetComponentsInChildren<SimpleEnemy>(), e => e.IsInteractable)) != null);
            return enemy;
        }

        /// <summary>The right hand reaches an enemy's hit area, for a frame.</summary>
        protected static void Hit(SimpleEnemy enemy)
        {
            Body.Reach(TrackingServiceBodyJointTypes.RightHand, enemy.transform.GetChild(0).position);
            Engine.Step(Body.FrameTime);
        }
    }
}
