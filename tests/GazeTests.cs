/*
 * Tests of the gaze and push buttons. Gaze makes a button grow and swap materials, and a long
 * enough look fires it once. The options button's animated model gets a speed and triggers. A
 * right hand slid up the restart button's collider fires it only when the push is fast. No gaze
 * fires before Ready or after a restart has begun.
 */
using UnityEngine;
using ValriTo.ImmotionRoom.TrackingService.DataClient.Model;
using Valrito.ToachMove.Example;
using Xunit;

namespace Valrito.ToachMove.Tests
{
    public class GazeTests : SceneTest
    {
        [Fact]
        public void LookedButtonGrowsSwapsMaterialsAndFiresOnce()
        {
            Ready();
            Transform start = Menu.GetChild(0);
            var animation = start.GetComponent<GazeGrowMaterialAnimation>();
            Renderer renderer = start.GetComponent<Renderer>();
            int fired = 0;
            start.GetComponent<GazeButton>().OnActivated.AddListener(() => fired++);
            Assert.Equal("Start", start.GetComponentInChildren<TextMesh>().text);

            // After 1 s of gaze the start button has grown to 1.1 to 1.25 times its size and shows
            // the looked material. 1.1 s after looking away it is back to 1 and idle.
            Gaze(start, 1);
            Assert.InRange(start.localScale.x, 1.1f, 1.25f);
            Assert.Same(animation.LookedMaterial, renderer.material);

            LookAway();
            Body.Wait(1.1f);
            Assert.Equal(1, start.localScale.x, 3);
            Assert.Same(animation.IdleMaterial, renderer.material);

            // 2.2 s of gaze fires the button exactly once, and 4 s more of looking do not fire it
            // again.
            Gaze(start, 2.2f);
            Assert.Equal(1, fired);
            Assert.Same(animation.ActivatedMaterial, renderer.material);
            Body.Wait(4);
            Assert.Equal(1, fired);
        }

        [Fact]
        public void AnimatedModelFollowsTheLookAndGetsTriggers()
        {
            Ready();
            Transform options = Menu.GetChild(1);
            Animator animator = options.GetComponentInChildren<Animator>();

            Gaze(options, 0.5f);
            // ActivationSpeed is 1 while the model is looked at and -1 after the look leaves.
            Assert.Equal(1, animator.GetFloat("ActivationSpeed"));
            LookAway();
            Body.Wait(0.2f);
            Assert.Equal(-1, animator.GetFloat("ActivationSpeed"));

            Assert.True(Body.LookUntil(options, () => Menu.GetChild(2).gameObject.activeSelf));
            Assert.Contains("Activated", animator.Triggers);
            // Showing the menu again ends the animator's trigger list with "Reset".
            Menu.GetComponent<GameMenu>().Show();
            Assert.Equal("Reset", animator.Triggers[animator.Triggers.Count - 1]);
        }

        [Fact]
        public void PushableButtonFiresOnAFastLongPushOnly()
        {
            Ready();
            Bounds restart = Menu.GetChild(3).GetComponent<Collider>().bounds;

            // At speed 1 for 2 s the hand rises 2 units and nothing fires. At speed 4 for 0.7 s it
            // rises about 2.8 units and the countdown panel appears.
            Push(restart, 1, 2);
            Assert.False(Menu.GetChild(4).gameObject.activeSelf);

            Push(restart, 4, 0.7f);
            Body.Wait(0.6f);
            Assert.True(Menu.GetChild(4).gameObject.activeSelf);
        }

        /// <summary>The right hand slides up the button at a speed, for a time.</summary>
        static void Push(Bounds button, float speed, float seconds)
        {
            for (float time = 0; time < seconds; time += Body.FrameTime)
            {
                // The hand starts 0.1 above the bottom of the collider and climbs speed × time per
                // frame, on the button's centre line.
                Body.Reach(TrackingServiceBodyJointTypes.RightHand, new Vector3(button.center.x, button.min.y + 0.1f + speed * time, button.center.z));
                Engine.Step(Body.FrameTime);
            }
            // Standing and waiting 0.5 s lets the button settle before the next check.
            Body.Stand();
            Body.Wait(0.5f);
        }

        [Fact]
        public void GazeFiresNothingBeforeVrIsReadyNorAfterRestart()
        {
            // Before Ready, 5 s on start begins no game; once a restart is counting down, the same
            // gaze does nothing either.
            Gaze(Menu.GetChild(0), 5);
            Assert.False(Game.TimeRemaining.gameObject.activeSelf);

            Ready();
            Assert.True(Body.LookUntil(Menu.GetChild(3), () => Menu.GetChild(4).gameObject.activeSelf));
            Gaze(Menu.GetChild(0), 5);
            Assert.False(Game.TimeRemaining.gameObject.activeSelf);
        }
    }
}
