// Stand-in for the body-tracking SDK: the tracking service as the game sees it. Plain state that the
// host (example/) sets as the tracking service would.
using System.Collections.Generic;
using UnityEngine;
using ValriTo.ImmotionRoom.TrackingService.DataClient.Model;

namespace ValriTo.ImmotionRoom.TrackingService.DataClient.Model
{
    /// <summary>Body joints that the tracking service follows.</summary>
    public enum TrackingServiceBodyJointTypes
    {
        Head, Neck, LeftElbow, RightElbow, LeftHand, RightHand, LeftKnee, RightKnee, LeftAnkle, RightAnkle, LeftFoot, RightFoot
    }

    /// <summary>A vector as the tracking service sends it.</summary>
    public class TrackingServiceVector3
    {
        public float X, Y, Z;
    }

    /// <summary>The tracked game area: its centre and size.</summary>
    public class TrackingServiceSceneBoundaries
    {
        public TrackingServiceVector3 Center = new TrackingServiceVector3();
        public TrackingServiceVector3 Size = new TrackingServiceVector3();
    }

    public class TrackingServiceSceneDescriptor
    {
        public TrackingServiceSceneBoundaries GameArea = new TrackingServiceSceneBoundaries();
    }

    public class TrackingServiceEnvironment
    {
        public TrackingServiceSceneDescriptor SceneDescriptor = new TrackingServiceSceneDescriptor();
        /// <summary>Names of the sensors that feed the tracking service.</summary>
        public List<string> DataSources = new List<string>();
    }
}

namespace ValriTo.ImmotionRoom.Tools.Unity3d.Tools
{
    public static class TrackingServiceVectorExtensions
    {
        public static Vector3 ToVector3(this TrackingServiceVector3 vector)
        {
            return new Vector3(vector.X, vector.Y, vector.Z);
        }
    }
}

namespace ValriTo.ImmotionRoom.LittleBoots.SkeletalTracking.TrackingServiceManagement
{
    /// <summary>The scene's connection to the tracking service.</summary>
    public class TrackingServiceManagerBasic : MonoBehaviour
    {
        public static TrackingServiceManagerBasic Instance { get; private set; }

        public bool IsTracking;
        public TrackingServiceEnvironment TrackingServiceEnvironment = new TrackingServiceEnvironment();

        void Awake()
        {
            Instance = this;
        }
    }
}
