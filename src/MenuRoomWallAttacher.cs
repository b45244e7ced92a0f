/*
 * Places five child objects around the room object once it reports IsInitialized, polling every
 * 0.1 s. Each child is turned to face one room direction and pushed from the room's centre by half
 * its localScale along that axis. For a room whose localScale.x is 4, children 1 and 3 sit 2 units
 * to each side, plus 0.054 outward and 0.017 down.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Valrito.ToachMove
{
    public class MenuRoomWallAttacher : MonoBehaviour
    {
        [Tooltip("Object representing the room inside which the player avatar stays")]
        public DimAsGameArea GameRoom;

        void Start()
        {
            StartCoroutine(AttachToRoomWall());
        }

        IEnumerator AttachToRoomWall()
        {
            // If the room never initialises, the children are never moved.
            while (!GameRoom.IsInitialized) { yield return new WaitForSeconds(0.1f); }

            transform.GetChild(0).rotation = GameRoom.transform.rotation;
            transform.GetChild(0).position = GameRoom.transform.position + GameRoom.transform.forward * (0.5f * GameRoom.transform.localScale.z + 0.054f) - 0.017f * Vector3.up;

            transform.GetChild(1).rotation = GameRoom.transform.rotation * Quaternion.AngleAxis(90.0f, Vector3.up);
            transform.GetChild(1).position = GameRoom.transform.position + GameRoom.transform.right * (0.5f * GameRoom.transform.localScale.x + 0.054f) - 0.017f * Vector3.up;

            transform.GetChild(2).rotation = GameRoom.transform.rotation;
            // Children 2 and 4 sit exactly at half the width, with no extra outward offset, and
            // are raised 1.25 units instead of lowered.
            transform.GetChild(2).position = GameRoom.transform.position + GameRoom.transform.right * (0.5f * GameRoom.transform.localScale.x) + 1.25f * Vector3.up;

            transform.GetChild(3).rotation = GameRoom.transform.rotation * Quaternion.AngleAxis(270.0f, Vector3.up);
            transform.GetChild(3).position = GameRoom.transform.position - GameRoom.transform.right * (0.5f * GameRoom.transform.localScale.x + 0.054f) - 0.017f * Vector3.up;

            transform.GetChild(4).rotation = GameRoom.transform.rotation * Quaternion.AngleAxis(180.0f, Vector3.up);
            transform.GetChild(4).position = GameRoom.transform.position - GameRoom.transform.right * (0.5f * GameRoom.transform.localScale.x) + 1.25f * Vector3.up;
        }
    }
}
