/*
 * Sizes and places this object to match the tracked game area. Start looks for an
 * IroomPlayerController; if none exists it applies FallbackScale and finishes at once. Otherwise
 * Update checks every frame until calibration data appears, then scales the object to the game
 * area size times ReScale, aligns it with the avatar parent's rotation and position, and disables
 * itself. In both paths CorrectChildrenDistortion then counter-scales the listed children and
 * IsInitialized becomes true.
 */
using ValriTo.ImmotionRoom.LittleBoots.SkeletalTracking.TrackingServiceManagement;
using ValriTo.ImmotionRoom.LittleBoots.VR.PlayerController;
using ValriTo.ImmotionRoom.Tools.Unity3d.Tools;
using UnityEngine;

namespace Valrito.ToachMove
{
    public class DimAsGameArea : MonoBehaviour
    {
        [Tooltip("Defines the scale to assign to the element if ImmotionRoom system is not used")]
        public Vector3 FallbackScale = Vector3.one;

        [Tooltip("How much to rescale the object wrt the actual game area")]
        public Vector3 ReScale = Vector3.one;

        [Tooltip("Child objects that have to be scaled in a proportional way, so not to deform them")]
        public GameObject[] ProportionalScaleObjects;

        public bool IsInitialized { get; private set; }

        private IroomPlayerController m_playerController;


        // Use this for initialization
        void Start()
        {
            IsInitialized = false;
            m_playerController = FindObjectOfType<IroomPlayerController>();

            if (m_playerController == null)
            {
                transform.localScale = FallbackScale;
                CorrectChildrenDistortion();
                // Disabling the component stops Update, which would otherwise dereference the null
                // controller every frame.
                this.enabled = false;
                IsInitialized = true;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (m_playerController.CalibrationData != null)
            {
                var gameArea = TrackingServiceManagerBasic.Instance.TrackingServiceEnvironment.SceneDescriptor.GameArea;
                Vector3 gameAreaScale = gameArea.Size.ToVector3();
                // Component-wise product, so ReScale (1,0.5,1) halves only the height taken from
                // the area size.
                gameAreaScale.Scale(ReScale);
                transform.localScale = gameAreaScale;            
                transform.rotation = m_playerController.MainAvatar.transform.parent.rotation;


                // The game area center is flattened to zero height and rotated by the calibration
                // matrix. It is then offset by the avatar parent's horizontal position, keeping
                // this object's current height.
                transform.position = m_playerController.CalibrationData.CalibrationRotationMatrix.MultiplyPoint3x4(gameArea.Center.ToVector3()
                    - new Vector3(0, gameArea.Center.Y, 0)) +
                    new Vector3(m_playerController.MainAvatar.transform.parent.position.x, transform.position.y, m_playerController.MainAvatar.transform.parent.position.z);    

                CorrectChildrenDistortion();

                IsInitialized = true;
                // Running once is enough, so the component switches off after the first calibrated
                // frame.
                this.enabled = false;
            }
        }

        private void CorrectChildrenDistortion()
        {
            foreach (var child in ProportionalScaleObjects)
            {
                var neededScale = child.transform.localScale;
                // Y and Z are multiplied by x/y and x/z of this object's scale so the child ends
                // up uniform in world terms. For example, a parent scale of (4,2,1) turns a
                // child's (1,1,1) into (1,2,4), giving a world scale of (4,4,4).
                neededScale.Scale(new Vector3(1f, transform.localScale.x / transform.localScale.y, transform.localScale.x / transform.localScale.z));
                child.transform.localScale = neededScale;
            }
        }
    }
}
