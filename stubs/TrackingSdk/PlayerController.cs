// Stand-in for the body-tracking SDK: the VR player controller, its calibration data and the
// virtual girello. Plain state that the host (example/) sets as the headset and tracking would.
using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.VR.Model;

namespace ValriTo.ImmotionRoom.LittleBoots.VR.Model
{
    /// <summary>The result of the player's calibration.</summary>
    public class PlayerCalibrationData
    {
        public Matrix4x4 CalibrationRotationMatrix = Matrix4x4.identity;
    }
}

namespace ValriTo.ImmotionRoom.LittleBoots.VR.PlayerController
{
    public class IroomPlayerController : MonoBehaviour
    {
        /// <summary>True once the headset and the body tracking are both running and calibrated.</summary>
        public bool IsVrReady;
        /// <summary>Null until the player has calibrated.</summary>
        public PlayerCalibrationData CalibrationData;
        /// <summary>The avatar's object; its parent carries the tracked rotation.</summary>
        public GameObject MainAvatar;
        public CharacterController CharController;
    }
}

namespace ValriTo.ImmotionRoom.LittleBoots.VR.Girello
{
    /// <summary>The virtual safety rail shown around the player.</summary>
    public class TrackingServiceVirtualGirello : MonoBehaviour
    {
    }
}
