// The host's part: the tracking service, the headset and the player's body, as they would move the
// scene's objects. The joints of both avatars follow the same body.
using System.Collections.Generic;
using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.Avateering;
using ValriTo.ImmotionRoom.LittleBoots.SkeletalTracking.TrackingServiceManagement;
using ValriTo.ImmotionRoom.LittleBoots.VR.Model;
using ValriTo.ImmotionRoom.LittleBoots.VR.PlayerController;
using ValriTo.ImmotionRoom.TrackingService.DataClient.Model;

namespace Valrito.ToachMove.Example
{
    public static class Body
    {
        public const float HeadHeight = 1.7f;
        public const float FrameTime = 1 / 60f;

        // A player standing with the arms down, relative to the feet, facing forward.
        static readonly Dictionary<TrackingServiceBodyJointTypes, Vector3> StandingPose = new Dictionary<TrackingServiceBodyJointTypes, Vector3>
        {
            { TrackingServiceBodyJointTypes.Head, new Vector3(0, HeadHeight, 0) },
            { TrackingServiceBodyJointTypes.Neck, new Vector3(0, 1.5f, 0) },
            { TrackingServiceBodyJointTypes.LeftElbow, new Vector3(-0.25f, 1.1f, 0) },
            { TrackingServiceBodyJointTypes.RightElbow, new Vector3(0.25f, 1.1f, 0) },
            { TrackingServiceBodyJointTypes.LeftHand, new Vector3(-0.25f, 0.85f, 0.1f) },
            { TrackingServiceBodyJointTypes.RightHand, new Vector3(0.25f, 0.85f, 0.1f) },
            { TrackingServiceBodyJointTypes.LeftKnee, new Vector3(-0.1f, 0.5f, 0) },
            { TrackingServiceBodyJointTypes.RightKnee, new Vector3(0.1f, 0.5f, 0) },
            { TrackingServiceBodyJointTypes.LeftAnkle, new Vector3(-0.1f, 0.1f, 0) },
            { TrackingServiceBodyJointTypes.RightAnkle, new Vector3(0.1f, 0.1f, 0) },
            { TrackingServiceBodyJointTypes.LeftFoot, new Vector3(-0.1f, 0.05f, 0.1f) },
            { TrackingServiceBodyJointTypes.RightFoot, new Vector3(0.1f, 0.05f, 0.1f) }
        };

        /// <summary>
        /// Puts every joint of both avatars in the standing pose.
        /// </summary>
        public static void Stand()
        {
            foreach (BodyAvatarer avatarer in Object.FindObjectOfType<Player>().GetComponentsInChildren<BodyAvatarer>())
                foreach (var joint in StandingPose)
                    avatarer.GetJointTransform(joint.Key).localPosition = joint.Value;
        }

        /// <summary>
        /// The tracking service starts, and the player calibrates: VR is ready.
        /// </summary>
        public static void Calibrate()
        {
            TrackingServiceManagerBasic.Instance.IsTracking = true;
            var controller = Object.FindObjectOfType<IroomPlayerController>();
            controller.CalibrationData = new PlayerCalibrationData();
            controller.IsVrReady = true;
        }

        /// <summary>
        /// Moves a joint of both avatars to a place of the world.
        /// </summary>
        public static void Reach(TrackingServiceBodyJointTypes joint, Vector3 position)
        {
            foreach (BodyAvatarer avatarer in Object.FindObjectOfType<Player>().GetComponentsInChildren<BodyAvatarer>())
                avatarer.GetJointTransform(joint).position = position;
        }

        /// <summary>
        /// Turns the head toward an object with a collider.
        /// </summary>
        public static void LookAt(Component target)
        {
            Camera.main.transform.LookAt(target.GetComponent<Collider>().bounds.center);
        }

        /// <summary>
        /// Plays frames for some seconds.
        /// </summary>
        public static void Wait(float seconds)
        {
            for (float time = 0; time < seconds; time += FrameTime)
                Engine.Step(FrameTime);
        }

        /// <summary>
        /// Looks at an object until a condition holds, or for a minute at most; says whether it held.
        /// </summary>
        public static bool LookUntil(Component target, System.Func<bool> condition)
        {
            for (float time = 0; time < 60 && !condition(); time += FrameTime)
            {
                LookAt(target);
                Engine.Step(FrameTime);
            }
            return condition();
        }
    }
}
