// Stand-in for the body-tracking SDK: avatarers, which hold one transform per tracked joint, with the
// SDK's own hand colliders. The host (example/) moves the joint transforms as the tracked body moves.
using System;
using System.Collections.Generic;
using UnityEngine;
using ValriTo.ImmotionRoom.TrackingService.DataClient.Model;

namespace ValriTo.ImmotionRoom.LittleBoots.Avateering
{
    /// <summary>
    /// Puts the tracked body on an avatar. In Awake the joints are made under a new child, which
    /// comes after the avatar's own model children.
    /// </summary>
    public class BodyAvatarer : MonoBehaviour
    {
        private Dictionary<TrackingServiceBodyJointTypes, Transform> m_joints;

        /// <summary>Local scale of each joint transform.</summary>
        protected virtual float JointScale { get { return 1; } }

        protected virtual void Awake()
        {
            m_joints = new Dictionary<TrackingServiceBodyJointTypes, Transform>();
            GameObject jointsRoot = new GameObject("Joints");
            jointsRoot.transform.SetParent(transform, false);

            foreach (TrackingServiceBodyJointTypes jointType in Enum.GetValues(typeof(TrackingServiceBodyJointTypes)))
            {
                GameObject joint = new GameObject(jointType.ToString());
                joint.transform.SetParent(jointsRoot.transform, false);
                joint.transform.localScale = JointScale * Vector3.one;
                m_joints[jointType] = joint.transform;

                if (jointType == TrackingServiceBodyJointTypes.LeftHand || jointType == TrackingServiceBodyJointTypes.RightHand)
                {
                    SphereCollider handCollider = joint.AddComponent<SphereCollider>();
                    handCollider.isTrigger = true;
                    handCollider.radius = Collisions.AvatarCollidersProps.HandColliderRadius / JointScale;
                    joint.AddComponent<Rigidbody>().useGravity = false;
                }
            }
        }

        public Transform GetJointTransform(TrackingServiceBodyJointTypes jointType)
        {
            return m_joints[jointType];
        }
    }
}

namespace ValriTo.ImmotionRoom.LittleBoots.Avateering.Uma
{
    /// <summary>Avatarer of a modelled human body.</summary>
    public class UmaBodyAvatarer : BodyAvatarer
    {
    }
}

namespace ValriTo.ImmotionRoom.LittleBoots.Avateering.Skeletals
{
    /// <summary>Avatarer of a skeleton made of joint spheres, a tenth of a unit each.</summary>
    public class SkeletalBodyAvaterer : BodyAvatarer
    {
        protected override float JointScale { get { return 0.1f; } }
    }
}

namespace ValriTo.ImmotionRoom.LittleBoots.Avateering.Collisions
{
    /// <summary>Tells the SDK's own avatar colliders apart.</summary>
    public static class AvatarCollidersProps
    {
        public const float HandColliderRadius = 0.06f;

        public static bool IsAvatarHandCollider(Collider collider)
        {
            return IsAvatarLeftHandCollider(collider) || IsHandCollider(collider, TrackingServiceBodyJointTypes.RightHand);
        }

        public static bool IsAvatarLeftHandCollider(Collider collider)
        {
            return IsHandCollider(collider, TrackingServiceBodyJointTypes.LeftHand);
        }

        private static bool IsHandCollider(Collider collider, TrackingServiceBodyJointTypes hand)
        {
            return collider is SphereCollider && collider.gameObject.name == hand.ToString() &&
                collider.transform.parent != null && collider.transform.parent.parent != null &&
                collider.transform.parent.parent.GetComponent<BodyAvatarer>() != null;
        }
    }
}
