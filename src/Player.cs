/*
 * Tracks when the VR player controller on the same object becomes ready, and on the first ready
 * frame attaches trigger colliders with rigidbodies to the joints of each body avatar. While
 * ready, it shows one avatar model per frame, chosen by the player's sex. It also offers two timed
 * effects that run as coroutines: a scale that animates in, holds and animates back, and flame
 * objects attached to the hands and feet of the visible avatar. The two scale overloads share the
 * ready flag and the reference-frame height saved on first readiness, so scaling adjusts the
 * character controller and VR frame only after readiness.
 */
using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.VR.PlayerController;
using ValriTo.ImmotionRoom.LittleBoots.VR.Model;
using ValriTo.ImmotionRoom.LittleBoots.Avateering;
using ValriTo.ImmotionRoom.LittleBoots.Avateering.Uma;
using ValriTo.ImmotionRoom.TrackingService.DataClient.Model;
using ValriTo.ImmotionRoom.LittleBoots.Avateering.Skeletals;
using System.Collections;

namespace Valrito.ToachMove
{
    public class Player : MonoBehaviour
    {
        // Prefab for player flames Effect
        [Tooltip("Prefab for flames to attach to player")]
        public GameObject FlamesPrefab;
        // player controller component
        private IroomPlayerController m_playerController;
        // states
        private bool m_wasVrReady;
        /// <summary>
        /// Latch that turns true on the first ready edge and is never cleared here, so avatar
        /// preparation and the height capture happen once per component lifetime.
        /// </summary>
        private bool m_wasEverVrReady;
        // save y position of VR reference frame when scaled
        private float m_initialIRoomFrameRefY;

        private void Start()
        {
            // GetComponent returns null when the object has no IroomPlayerController, and Update
            // then skips all its work.
            m_playerController = this.GetComponent<IroomPlayerController>();
            m_wasVrReady = false;
            // Gaze interaction stays off until the controller first reports readiness, where
            // Update turns it back on. FindObjectOfType returns null if the scene has no
            // GazeInteractionManager, and setting Enabled then throws.
            GameObject.FindObjectOfType<GazeInteractionManager>().Enabled = false;
        }

        private void Update()
        {
            // The first bloom lookup below assumes a Bloom somewhere under the controller, since
            // its result is dereferenced without a check.
            if (m_playerController != null)
            {
                // This allows the bloom effect to initially load without the robot flash
                if (!m_wasVrReady) m_playerController.GetComponentInChildren<UnityStandardAssets.ImageEffects.Bloom>().enabled = false;
                // True only on the frame readiness goes from false to true, because m_wasVrReady
                // still holds the previous frame's value here.
                if (!m_wasVrReady && m_playerController.IsVrReady)
                {
                    m_playerController.GetComponentInChildren<UnityStandardAssets.ImageEffects.Bloom>().enabled = true;
                    if (!m_wasEverVrReady) PreparePlayerAvatars();
                    // Setting false and then true makes the manager pass through a disabled state
                    // on every readiness edge, instead of assigning true to a value that may
                    // already be true.
                    GameObject.FindObjectOfType<GazeInteractionManager>().Enabled = false;
                    GameObject.FindObjectOfType<GazeInteractionManager>().Enabled = true;
                    // Saved the first time readiness is reached. Both scale methods place the VR
                    // reference frame relative to this height.
                    if (!m_wasEverVrReady) m_initialIRoomFrameRefY = m_playerController.transform.GetChild(0).position.y;
                    // Set after the height capture so that capture, guarded by the same flag,
                    // still runs on this first edge.
                    m_wasEverVrReady = true;
                }

                // This is updated after the transition block, so that block runs only on a frame
                // where readiness goes from false to true. Every such edge runs it again, but the
                // avatars are prepared and the height saved only on the first.
                m_wasVrReady = m_playerController.IsVrReady;

                // Display the avatar matching the player's sex
                if (m_wasVrReady)
                {
                    // Expects at least two BodyAvatarer components under this object, in the order
                    // GetComponentsInChildren returns them; with fewer, the indexing throws.
                    BodyAvatarer[] playerAvatars = this.GetComponentsInChildren<BodyAvatarer>();
                    // Exactly one of the two models is active after these lines: with PlayerSex
                    // true, child 0 of the first avatarer is shown and child 1 of the second is
                    // hidden, and with false it is the reverse. This runs every ready frame, so a
                    // change to PlayerSex shows up on the next frame.
                    playerAvatars[0].transform.GetChild(0).gameObject.SetActive(PlayerData.Instance.PlayerSex);
                    playerAvatars[1].transform.GetChild(1).gameObject.SetActive(!PlayerData.Instance.PlayerSex);
                }
            }
        }

        /// <summary>
        /// Create the colliders for the player's avatar
        /// </summary>
        private void PreparePlayerAvatars()
        {
            // The controller was fetched from this same object, so this finds the same avatarers
            // Update indexes.
            BodyAvatarer[] avatarers = m_playerController.gameObject.GetComponentsInChildren<BodyAvatarer>();

            foreach (BodyAvatarer avatarer in avatarers)
            {
                // Each avatarer is tested against both types separately; one that is neither gets
                // no colliders, and prepared parts are never removed.
                SkeletalBodyAvaterer skeletalBodyAvaterer = avatarer as SkeletalBodyAvaterer;
                if (skeletalBodyAvaterer != null)
                {
                    PreparePlayerAvatarForSkeletal(skeletalBodyAvaterer);
                }
                UmaBodyAvatarer umaBodyAvaterer = avatarer as UmaBodyAvatarer;
                if (umaBodyAvaterer != null)
                {
                    PreparePlayerAvatarForUma(umaBodyAvaterer);
                }
            }
        }

        /// <summary>
        /// Prepares the player avatar to have colliders built attached to joints
        /// </summary>
        /// <param name="umaAvatar">player avatar in Uma</param>
        private void PreparePlayerAvatarForUma(UmaBodyAvatarer umaAvatar)
        {
            // Head collider parented to the Head
            GameObject headPart = new GameObject("GameHeadCollider");
            // Left and right parts share one tag per body part, so a tag identifies the body part
            // but not the side.
            headPart.tag = "PlayerHead";
            // Passing false keeps the new object's identity local transform, so the offset set
            // next is measured in the joint's own space.
            headPart.transform.SetParent(umaAvatar.GetJointTransform(TrackingServiceBodyJointTypes.Head), false);
            headPart.transform.localPosition = new Vector3(-0.07f, 0.000f, 0.031f);

            SphereCollider headCollider = headPart.AddComponent<SphereCollider>();
            // A trigger reports overlaps without pushing other bodies or being pushed by them.
            headCollider.isTrigger = true;
            headCollider.radius = 0.135f;

            // Unity raises trigger events only when one of the two colliders has a Rigidbody, so
            // each part carries its own; gravity is off so physics does not pull the part down.
            Rigidbody headRigidBody = headPart.AddComponent<Rigidbody>();
            headRigidBody.useGravity = false;

            // Left Collider parented to the left forearm
            GameObject leftForearmPart = new GameObject("LeftForearmCollider");
            leftForearmPart.tag = "PlayerForeArm";
            leftForearmPart.transform.SetParent(umaAvatar.GetJointTransform(TrackingServiceBodyJointTypes.LeftElbow), false);
            // With the offset along local X and direction 0 (the X axis), the 0.35 capsule is
            // centred 0.128 back from the elbow and spans about -0.303 to 0.047 along X.
            leftForearmPart.transform.localPosition = new Vector3(-0.128f, 0.000f, 0.000f);

            CapsuleCollider leftForearmCollider = leftForearmPart.AddComponent<CapsuleCollider>();
            leftForearmCollider.isTrigger = true;
            leftForearmCollider.radius = 0.048f;
            leftForearmCollider.height = 0.35f;
            // Direction 0 lines the capsule's length up with the joint's local X axis, the same
            // axis as the offset above.
            leftForearmCollider.direction = 0;

            Rigidbody leftForearmRigidBody = leftForearmPart.AddComponent<Rigidbody>();
            leftForearmRigidBody.useGravity = false;

            // Right Collider parented to the right forearm
            GameObject rightForearmPart = new GameObject("RightForearmCollider");
            rightForearmPart.tag = "PlayerForeArm";
            rightForearmPart.transform.SetParent(umaAvatar.GetJointTransform(TrackingServiceBodyJointTypes.RightElbow), false);
            // Same offset, radius and height as the left forearm, applied in the right elbow's own
            // local space.
            rightForearmPart.transform.localPosition = new Vector3(-0.128f, 0.000f, 0.000f);

            CapsuleCollider rightForearmCollider = rightForearmPart.AddComponent<CapsuleCollider>();
            rightForearmCollider.isTrigger = true;
            rightForearmCollider.radius = 0.048f;
            rightForearmCollider.height = 0.35f;
            rightForearmCollider.direction = 0;

            Rigidbody rightForearmRigidBody = rightForearmPart.AddComponent<Rigidbody>();
            rightForearmRigidBody.useGravity = false;

            // Left Collider parented to the left calf
            GameObject leftCalfPart = new GameObject("LeftLowerLegCollider");
            leftCalfPart.tag = "PlayerLowerLeg";
            leftCalfPart.transform.SetParent(umaAvatar.GetJointTransform(TrackingServiceBodyJointTypes.LeftKnee), false);
            // Centre 0.222 back along X from the knee; the 0.51 height gives the capsule a span of
            // about -0.477 to 0.033 along X.
            leftCalfPart.transform.localPosition = new Vector3(-0.222f, 0.034f, -0.039f);

            CapsuleCollider leftLowerLegCollider = leftCalfPart.AddComponent<CapsuleCollider>();
            leftLowerLegCollider.isTrigger = true;
            leftLowerLegCollider.radius = 0.083f;
            leftLowerLegCollider.height = 0.51f;
            leftLowerLegCollider.direction = 0;

            Rigidbody leftLowerLegRigidBody = leftCalfPart.AddComponent<Rigidbody>();
            leftLowerLegRigidBody.useGravity = false;

            // Right Collider parented to the right calf
            GameObject rightCalfPart = new GameObject("RightLowerLegCollider");
            rightCalfPart.tag = "PlayerLowerLeg";
            rightCalfPart.transform.SetParent(umaAvatar.GetJointTransform(TrackingServiceBodyJointTypes.RightKnee), false);
            // Mirrors the left calf: only the Y offset changes sign, +0.034 on the left and -0.034
            // here.
            rightCalfPart.transform.localPosition = new Vector3(-0.222f, -0.034f, -0.039f);

            CapsuleCollider rightLowerLegCollider = rightCalfPart.AddComponent<CapsuleCollider>();
            rightLowerLegCollider.isTrigger = true;
            rightLowerLegCollider.radius = 0.083f;
            rightLowerLegCollider.height = 0.51f;
            rightLowerLegCollider.direction = 0;

            Rigidbody rightLowerLegRigidBody = rightCalfPart.AddComponent<Rigidbody>();
            rightLowerLegRigidBody.useGravity = false;

            // Left Collider parented to the left foot
            GameObject leftFootPart = new GameObject("LeftHeelCollider");
            leftFootPart.tag = "PlayerHeel";
            leftFootPart.transform.SetParent(umaAvatar.GetJointTransform(TrackingServiceBodyJointTypes.LeftAnkle), false);
            // The box is placed twice: the object sits at this offset from the ankle, and the
            // collider's own centre below shifts the box a further small amount within that
            // object.
            leftFootPart.transform.localPosition = new Vector3(-0.015f, 0.000f, 0.06651f);

            BoxCollider leftFootCollider = leftFootPart.AddComponent<BoxCollider>();
            leftFootCollider.isTrigger = true;
            leftFootCollider.center = new Vector3(0.0134f, -0.0013f, 0.0073f);
            // Box size is given in the part's local axes, so the joint's scale also scales the
            // box.
            leftFootCollider.size = new Vector3(0.13f, 0.171f, 0.13f);

            Rigidbody leftFootRigidBody = leftFootPart.AddComponent<Rigidbody>();
            leftFootRigidBody.useGravity = false;

            // Right Collider parented to the right foot
            GameObject rightFootPart = new GameObject("RightHeelCollider");
            rightFootPart.tag = "PlayerHeel";
            rightFootPart.transform.SetParent(umaAvatar.GetJointTransform(TrackingServiceBodyJointTypes.RightAnkle), false);
            // Same offsets and size as the left heel; unlike the calves, no axis is mirrored.
            rightFootPart.transform.localPosition = new Vector3(-0.015f, 0.000f, 0.06651f);

            BoxCollider rightFootCollider = rightFootPart.AddComponent<BoxCollider>();
            rightFootCollider.isTrigger = true;
            rightFootCollider.center = new Vector3(0.0134f, -0.0013f, 0.0073f);
            rightFootCollider.size = new Vector3(0.13f, 0.171f, 0.13f);

            Rigidbody rightFootRigidBody = rightFootPart.AddComponent<Rigidbody>();
            rightFootRigidBody.useGravity = false;
        }

        /// <summary>
        /// Prepares the player avatar to have colliders built attached to joints
        /// </summary>
        /// <param name="skeletalAvatar">player avatar as skeleton</param>
        private void PreparePlayerAvatarForSkeletal(SkeletalBodyAvaterer skeletalAvatar)
        {
            // Head collider parented to the Neck
            GameObject headPart = new GameObject("GameHeadCollider");
            headPart.tag = "PlayerHead";
            // The skeletal variant parents the head part to the Neck joint rather than Head, and
            // every part sits exactly on its joint with a sphere.
            headPart.transform.SetParent(skeletalAvatar.GetJointTransform(TrackingServiceBodyJointTypes.Neck), false);
            headPart.transform.localPosition = new Vector3(0.000f, 0.000f, 0.000f);

            SphereCollider headCollider = headPart.AddComponent<SphereCollider>();
            headCollider.isTrigger = true;
            // Sphere radii here are in the joint's local units, so their world size depends on the
            // skeletal joint transforms' scale.
            headCollider.radius = 0.63f;

            Rigidbody headRigidBody = headPart.AddComponent<Rigidbody>();
            headRigidBody.useGravity = false;

            // Left Collider parented to the left forearm
            GameObject leftForearmPart = new GameObject("LeftForearmCollider");
            leftForearmPart.tag = "PlayerForeArm";
            leftForearmPart.transform.SetParent(skeletalAvatar.GetJointTransform(TrackingServiceBodyJointTypes.LeftElbow), false);
            leftForearmPart.transform.localPosition = new Vector3(0.000f, 0.000f, 0.000f);

            SphereCollider leftForearmCollider = leftForearmPart.AddComponent<SphereCollider>();
            leftForearmCollider.isTrigger = true;
            leftForearmCollider.radius = 0.63f;

            Rigidbody leftForearmRigidBody = leftForearmPart.AddComponent<Rigidbody>();
            leftForearmRigidBody.useGravity = false;

            // Right Collider parented to the right forearm
            GameObject rightForearmPart = new GameObject("RightForearmCollider");
            rightForearmPart.tag = "PlayerForeArm";
            rightForearmPart.transform.SetParent(skeletalAvatar.GetJointTransform(TrackingServiceBodyJointTypes.RightElbow), false);
            rightForearmPart.transform.localPosition = new Vector3(0.000f, 0.000f, 0.000f);

            SphereCollider rightForearmCollider = rightForearmPart.AddComponent<SphereCollider>();
            rightForearmCollider.isTrigger = true;
            rightForearmCollider.radius = 0.63f;

            Rigidbody rightForearmRigidBody = rightForearmPart.AddComponent<Rigidbody>();
            rightForearmRigidBody.useGravity = false;

            // Left Collider parented to the left calf
            GameObject leftCalfPart = new GameObject("LeftLowerLegCollider");
            leftCalfPart.tag = "PlayerLowerLeg";
            leftCalfPart.transform.SetParent(skeletalAvatar.GetJointTransform(TrackingServiceBodyJointTypes.LeftKnee), false);
            leftCalfPart.transform.localPosition = new Vector3(0.000f, 0.000f, 0.000f);

            SphereCollider leftLowerLegCollider = leftCalfPart.AddComponent<SphereCollider>();
            leftLowerLegCollider.isTrigger = true;
            // The lower-leg spheres use 0.77, the largest radius in this method, against 0.63 for
            // head and forearms and 0.69 for heels.
            leftLowerLegCollider.radius = 0.77f;

            Rigidbody leftLowerLegRigidBody = leftCalfPart.AddComponent<Rigidbody>();
            leftLowerLegRigidBody.useGravity = false;

            // Right Collider parented to the right calf
            GameObject rightCalfPart = new GameObject("RightLowerLegCollider");
            rightCalfPart.tag = "PlayerLowerLeg";
            rightCalfPart.transform.SetParent(skeletalAvatar.GetJointTransform(TrackingServiceBodyJointTypes.RightKnee), false);
            rightCalfPart.transform.localPosition = new Vector3(0.000f, 0.000f, 0.000f);

            SphereCollider rightLowerLegCollider = rightCalfPart.AddComponent<SphereCollider>();
            rightLowerLegCollider.isTrigger = true;
            rightLowerLegCollider.radius = 0.77f;

            Rigidbody rightLowerLegRigidBody = rightCalfPart.AddComponent<Rigidbody>();
            rightLowerLegRigidBody.useGravity = false;

            // Left Collider parented to the left foot
            GameObject leftFootPart = new GameObject("LeftHeelCollider");
            leftFootPart.tag = "PlayerHeel";
            leftFootPart.transform.SetParent(skeletalAvatar.GetJointTransform(TrackingServiceBodyJointTypes.LeftAnkle), false);
            leftFootPart.transform.localPosition = new Vector3(0.000f, 0.000f, 0.000f);

            SphereCollider leftFootCollider = leftFootPart.AddComponent<SphereCollider>();
            leftFootCollider.isTrigger = true;
            leftFootCollider.radius = 0.69f;

            Rigidbody leftFootRigidBody = leftFootPart.AddComponent<Rigidbody>();
            leftFootRigidBody.useGravity = false;

            // Right Collider parented to the right foot
            GameObject rightFootPart = new GameObject("RightHeelCollider");
            rightFootPart.tag = "PlayerHeel";
            rightFootPart.transform.SetParent(skeletalAvatar.GetJointTransform(TrackingServiceBodyJointTypes.RightAnkle), false);
            rightFootPart.transform.localPosition = new Vector3(0.000f, 0.000f, 0.000f);

            SphereCollider rightFootCollider = rightFootPart.AddComponent<SphereCollider>();
            rightFootCollider.isTrigger = true;
            rightFootCollider.radius = 0.69f;

            Rigidbody rightFootRigidBody = rightFootPart.AddComponent<Rigidbody>();
            rightFootRigidBody.useGravity = false;
        }

        /// <summary>
        /// Sets a temporary scale to player colliders, avatar, and opponents
        /// </summary>
        /// <param name="scale">new player scale</param>
        /// <param name="time">time until return to previous scale</param>
        /// <returns></returns>
        private IEnumerator TemporaryScaleCoroutine(float scale, float time)
        {
            // Remaining ramp time in seconds, counted down by frame time; the constant serves as
            // both the start value and the divisor in the blend below.
            float currentAnimationTime = 1.08166f;
            // The scaling pivot takes X and Z from the character controller and Y from the
            // controller root, so shrinking or growing is centred under the character.
            Vector3 ScalingOrigin = new Vector3(m_playerController.CharController.transform.position.x,
                                                 m_playerController.transform.position.y,
                                                 m_playerController.CharController.transform.position.z);

            do
            {
                // Ends the coroutine at once if the character has moved more than 5 units
                // vertically from the pivot height; the player then keeps whatever scale the last
                // frame set.
                if (Mathf.Abs(m_playerController.CharController.transform.position.y - ScalingOrigin.y) > 5f)
                    yield break;
                // Blends from 1 toward the target as time runs down. For scale 0.5 at the halfway
                // point, t = 0.54083, giving 1 + (-0.5) × (1 - 0.5) = 0.75.
                SetNewGlobalScale((1 + (scale - 1) * (1 - currentAnimationTime / 1.08166f)), ScalingOrigin);
                currentAnimationTime -= Time.deltaTime;
                // Yielding any ordinary value waits a single frame, so each loop pass sets one
                // scale step per frame.
                yield return 1;
            } while (currentAnimationTime > 0);

            // Holds the reached scale for the requested time before reversing.
            yield return new WaitForSeconds(time);

            currentAnimationTime = 1.08166f;
            do
            {
                if (Mathf.Abs(m_playerController.CharController.transform.position.y - ScalingOrigin.y) > 5f)
                    yield break;
                // The reverse blend: it starts at the target scale and moves back toward 1 as t
                // falls. For scale 0.5 with t at a quarter of the duration, it gives 1 + (-0.5) ×
                // 0.25 = 0.875.
                SetNewGlobalScale((1 + (scale - 1) * (currentAnimationTime / 1.08166f)), ScalingOrigin);
                currentAnimationTime -= Time.deltaTime;
                yield return 1;
            } while (currentAnimationTime > 0);
            // Sets exactly 1 through the pivot-free overload, so this final step does not move
            // this transform's position.
            SetNewGlobalScale(1);
        }

        /// <summary>
        /// Scales the player to the new specified value from the center of the IroomPlayerController
        /// </summary>
        /// <param name="scale">New player scale</param>
        private void SetNewGlobalScale(float scale)
        {
            // Only the X component is read as the previous scale, which assumes the transform is
            // uniformly scaled.
            float prevScale = this.transform.localScale.x;
            // Captured before the rescale, because changing this transform's scale can move the
            // character controller's world position.
            var origPosition = m_playerController.CharController.transform.position;

            this.transform.localScale = scale * Vector3.one;
            if (m_playerController != null && m_wasVrReady)
            {
                // Multiplies height by prevScale / scale; going from 0.5 back to 1 multiplies it
                // by 0.5, and going from 1 to 0.5 doubles it.
                m_playerController.CharController.height *= prevScale / scale;
                // Puts the character controller back where it was before the scale change, undoing
                // any shift caused by rescaling the parent.
                m_playerController.CharController.transform.position = origPosition;
                Transform VRRefFrameTransform = m_playerController.transform.GetChild(0);
                // Places the reference frame relative to the height saved on first readiness:
                // scale 0.5 puts it 0.075 above that height, and scale 1 puts it back on it.
                VRRefFrameTransform.position = new Vector3(VRRefFrameTransform.position.x, m_initialIRoomFrameRefY + (1 - scale) * 0.15f, VRRefFrameTransform.position.z);
            }
        }

        /// <summary>
        /// Scales the player to the new scale from the specified origin point
        /// </summary>
        /// <param name="scale">New player scale</param>
        /// <param name="center">Origin point from which to scale</param>
        private void SetNewGlobalScale(float scale, Vector3 center)
        {
            float prevScale = this.transform.localScale.x;
            var origPosition = m_playerController.CharController.transform.position;
            // Fetched before rescaling; the child reference stays the same, and only its position
            // is reset later.
            Transform VRRefFrameTransform = m_playerController.transform.GetChild(0);

            this.transform.localScale = scale * Vector3.one;

            // Keeps the pivot fixed in the world: the object's offset from center is multiplied by
            // the scale ratio. An object 2 units from center, going from scale 1 to 0.5, ends 1
            // unit from it.
            Vector3 localOffset = (this.transform.position - center);
            float ratio = scale / prevScale;
            Vector3 playerScaleOffset = (ratio * localOffset);
            this.transform.position = playerScaleOffset + center;

            if (m_playerController != null && m_wasVrReady)
            {
                // Dividing by the ratio gives the same factor as prevScale / scale in the other
                // overload.
                m_playerController.CharController.height /= ratio;
                m_playerController.CharController.transform.position = origPosition;
                VRRefFrameTransform.position = new Vector3(VRRefFrameTransform.position.x, m_initialIRoomFrameRefY + (1 - scale) * 0.15f, VRRefFrameTransform.position.z);
            }
        }

        /// <summary>
        /// Sets a temporary effect to the player's avatar
        /// </summary>
        /// <param name="time">time until effect disappears</param>
        /// <returns></returns>
        private IEnumerator TemporaryFlamesCoroutine(float time)
        {
            // Each call creates its own four instances, so overlapping calls keep separate sets of
            // flames.
            GameObject[] flames = new GameObject[4];
            for (int i = 0; i < 4; ++i) flames[i] = Instantiate(FlamesPrefab);

            BodyAvatarer[] avatarers = m_playerController.GetComponentsInChildren<BodyAvatarer>();
            // Picks the avatar whose first child is active, which is the one Update shows when
            // PlayerSex is true; otherwise it uses the second avatarer.
            BodyAvatarer activeAvatar = avatarers[0].transform.GetChild(0).gameObject.activeInHierarchy ? avatarers[0] : avatarers[1];
            // Parenting with false keeps the prefab's own local offset and rotation relative to
            // the joint, so the flames follow the foot or hand.
            flames[0].transform.SetParent(activeAvatar.GetJointTransform(TrackingServiceBodyJointTypes.LeftFoot), false);
            flames[1].transform.SetParent(activeAvatar.GetJointTransform(TrackingServiceBodyJointTypes.RightFoot), false);
            flames[2].transform.SetParent(activeAvatar.GetJointTransform(TrackingServiceBodyJointTypes.LeftHand), false);
            flames[3].transform.SetParent(activeAvatar.GetJointTransform(TrackingServiceBodyJointTypes.RightHand), false);

            yield return new WaitForSeconds(time);

            // Destroys the flame instances after the hold, along with whatever is parented under
            // them.
            for (int i = 0; i < 4; ++i) Destroy(flames[i]);
        }

        /// <summary>
        /// Sets a temporary effect to the player
        /// </summary>
        /// <param name="time">time until effect disappears</param>
        public void SetTemporaryFlames(float time)
        {
            // Each call starts an independent coroutine; flame sets from separate calls expire on
            // their own timers.
            StartCoroutine(TemporaryFlamesCoroutine(time));
        }

        /// <summary>
        /// Sets a temporary scale to the player
        /// </summary>
        /// <param name="scale">new scale for player</param>
        /// <param name="time">time at scale until revert</param>
        public void SetTemporaryScale(float scale, float time)
        {
            // Calls are not queued, so overlapping scale coroutines each set the scale every
            // frame, and the one that runs last in a frame decides the value.
            StartCoroutine(TemporaryScaleCoroutine(scale, time));
        }
    }
}
