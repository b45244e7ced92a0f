/*
 * Scene tests of the player and the room around it. They check what Ready turns on (bloom, gaze
 * and the avatar colliders), the chosen avatar, the temporary scale, and the room's fit to the
 * tracked game area with the menu placed on its walls. They also cover the fallback without a
 * player controller, the clock waiting for Ready, and the circling ships and their shift forward
 * with fewer than three sensors. The tracking environment is edited before Ready so that Ready
 * picks up the changes.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using ValriTo.ImmotionRoom.LittleBoots.Avateering;
using ValriTo.ImmotionRoom.LittleBoots.SkeletalTracking.TrackingServiceManagement;
using ValriTo.ImmotionRoom.LittleBoots.VR.PlayerController;
using ValriTo.ImmotionRoom.TrackingService.DataClient.Model;
using Valrito.ToachMove.Example;
using Xunit;
using Object = UnityEngine.Object;

namespace Valrito.ToachMove.Tests
{
    public class PlayerRoomTests : SceneTest
    {
        /// <summary>
        /// The Player is looked up on each use.
        /// </summary>
        static Player Player { get { return Object.FindObjectOfType<Player>(); } }

        [Fact]
        public void VrReadyTurnsOnBloomAndGazeBuildsCollidersAndShowsTheChosenAvatar()
        {
            Body.Wait(0.2f);
            Assert.False(Player.GetComponentInChildren<Bloom>().enabled);
            Assert.False(Object.FindObjectOfType<GazeInteractionManager>().Enabled);

            Ready();
            Assert.True(Player.GetComponentInChildren<Bloom>().enabled);
            Assert.True(Object.FindObjectOfType<GazeInteractionManager>().Enabled);
            BodyAvatarer[] avatarers = Player.GetComponentsInChildren<BodyAvatarer>();
            foreach (BodyAvatarer avatarer in avatarers)
            {
                // Only Player-tagged colliders count. The stable OrderBy groups them head,
                // forearms, lower legs, heels, so each avatar needs exactly one head, two
                // forearms, two lower legs and two heels.
                string[] tags = avatarer.GetComponentsInChildren<Collider>().Select(c => c.tag).Where(tag => tag.StartsWith("Player")).ToArray();
                Assert.Equal(new[] { "PlayerHead", "PlayerForeArm", "PlayerForeArm", "PlayerLowerLeg", "PlayerLowerLeg", "PlayerHeel", "PlayerHeel" }, tags.OrderBy(tag => tag == "PlayerHead" ? 0 : tag == "PlayerForeArm" ? 1 : tag == "PlayerLowerLeg" ? 2 : 3));
            }
            Assert.Equal(0.135f, avatarers[0].GetJointTransform(TrackingServiceBodyJointTypes.Head).GetComponentInChildren<SphereCollider>().radius);
            Assert.Equal(0.63f, avatarers[1].GetJointTransform(TrackingServiceBodyJointTypes.Neck).GetChild(0).GetComponent<SphereCollider>().radius);
            // With PlayerSex false, avatar 1's model shows and avatar 0's is hidden. Setting it
            // true swaps them after one frame.
            Assert.False(avatarers[0].transform.GetChild(0).gameObject.activeSelf);
            Assert.True(avatarers[1].transform.GetChild(1).gameObject.activeSelf);

            PlayerData.Instance.PlayerSex = true;
            Engine.Step(Body.FrameTime);
            Assert.True(avatarers[0].transform.GetChild(0).gameObject.activeSelf);
            Assert.False(avatarers[1].transform.GetChild(1).gameObject.activeSelf);
        }

        [Fact]
        public void TemporaryScaleRampsUpHoldsAndRampsDownCompensatingTheControllerHeight()
        {
            Ready();
            CharacterController controller = Player.GetComponent<CharacterController>();
            // Scale 2 for 1 s: about 1.5 at 0.54 s, 2 at 1.54 s, and back to 1 at 3.54 s.
            Player.SetTemporaryScale(2, 1);

            Body.Wait(0.54f);
            Assert.Equal(1.5f, Player.transform.localScale.x, 1);
            Body.Wait(1);
            Assert.Equal(2, Player.transform.localScale.x, 1);
            // The controller height goes from 1.8 to 0.9 at scale 2, which is 1.8 / 2, so the
            // scaled height stays the same.
            Assert.Equal(0.9f, controller.height, 1);
            Body.Wait(2);
            Assert.Equal(1, Player.transform.localScale.x, 3);
            Assert.Equal(1.8f, controller.height, 2);
        }

        [Fact]
        public void RoomTakesTheTrackedGameAreaAndTheMenuGoesOnItsWalls()
        {
            // The game area is widened and moved, and the avatar's parent is turned 90° about y,
            // before Ready, so the room fits these values on Ready.
            var area = TrackingServiceManagerBasic.Instance.TrackingServiceEnvironment.SceneDescriptor.GameArea;
            area.Size.X = 6;
            area.Center.X = 1;
            area.Center.Y = 5;
            var controller = Object.FindObjectOfType<IroomPlayerController>();
            controller.MainAvatar.transform.parent.rotation = Quaternion.AngleAxis(90, Vector3.up);
            DimAsGameArea room = Object.FindObjectOfType<DimAsGameArea>();
            Body.Wait(0.5f);
            Assert.False(room.IsInitialized);

            Ready();
            Assert.True(room.IsInitialized);
            AssertNear(new Vector3(6, 3, 4), room.transform.localScale);
            AssertNear(new Vector3(1, 0, 0), room.transform.position);
            AssertNear(new Vector3(1, 2, 1.5f), room.ProportionalScaleObjects[0].transform.localScale);
            AssertNear(new Vector3(3.054f, -0.017f, 0), Menu.GetChild(0).position);
            // The start button takes the room's rotation.
            Assert.Equal(room.transform.rotation, Menu.GetChild(0).rotation);
            AssertNear(new Vector3(1, 1.25f, 3), Menu.GetChild(4).position);
        }

        [Fact]
        public void WithoutPlayerControllerRoomTakesFallbackScaleAndClockRunsAtOnce()
        {
            // With the player off and a plain camera tagged MainCamera, the room sets up in one
            // frame with its fallback scale. The clock also runs at once, reaching 59 after 1 s.
            Player.gameObject.SetActive(false);
            new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            Game.TimeRemaining.gameObject.SetActive(true);
            Engine.Step(Body.FrameTime);
            DimAsGameArea room = Object.FindObjectOfType<DimAsGameArea>();
            Assert.True(room.IsInitialized);
            Assert.Equal(room.FallbackScale, room.transform.localScale);
            Body.Wait(1);
            Assert.Equal(59, Game.TimeRemaining.CurrentTime, 0);
        }

        [Fact]
        public void ClockWaitsForVrReady()
        {
            Game.TimeRemaining.gameObject.SetActive(true);
            Body.Wait(1);
            // Before Ready the clock holds at 60. Ready waits 1.2 s, which leaves it between 58
            // and 59.5.
            Assert.Equal(60, Game.TimeRemaining.CurrentTime);
            Ready();
            Assert.InRange(Game.TimeRemaining.CurrentTime, 58, 59.5f);
        }

        [Fact]
        public void ShipsCircleAndAreHandedOutInTurn()
        {
            MotherStarshipsManager manager = Object.FindObjectOfType<MotherStarshipsManager>();
            MotherStarship[] ships = manager.GetComponentsInChildren<MotherStarship>();
            Body.Wait(10);
            // Ship 1 circles its revolving origin at Distance. Its angle in degrees after 10 s is
            // 120 + 10 × AngularSpeed; a speed of 5 would give 170.
            Vector3 offset = ships[1].transform.localPosition - ships[1].RevolvingOrigin;
            Assert.Equal(ships[1].Distance, offset.magnitude, 3);
            Assert.Equal(120 + 10 * ships[1].AngularSpeed, (float)System.Math.Atan2(offset.z, offset.x) * Mathf.Rad2Deg, 0);
            // Each read of NextInCarousel moves to the next ship and wraps around, 0, 1, 2, 0.
            Assert.Equal(new[] { ships[0], ships[1], ships[2], ships[0] }, Enumerable.Range(0, 4).Select(i => manager.NextInCarousel));
        }

        [Theory]
        [InlineData(3, 0)]
        [InlineData(2, 40)]
        public void ShipsMoveForwardWithFewerThanThreeSensors(int sensors, float expectedZ)
        {
            var dataSources = TrackingServiceManagerBasic.Instance.TrackingServiceEnvironment.DataSources;
            // Data sources beyond the first `sensors` are removed. With 2 left, Ready moves the
            // ships 40 forward on z; with 3 they stay at 0.
            dataSources.RemoveRange(sensors, dataSources.Count - sensors);
            Transform ships = Object.FindObjectOfType<MotherStarshipsManager>().transform;
            Body.Wait(0.5f);
            Assert.Equal(0, ships.position.z);

            Ready();
            Assert.Equal(expectedZ, ships.position.z);
        }
    }
}
