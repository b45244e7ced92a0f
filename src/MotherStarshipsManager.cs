/*
 * Moves child mother ships around in circles and hands them out in turn. Each MotherStarship runs
 * an endless coroutine that places it on a horizontal circle around RevolvingOrigin and turns it
 * by its current angle. The manager collects its child ships at Start and returns them round-robin
 * through NextInCarousel. When an IroomPlayerController exists, the manager waits for tracking to
 * begin and pushes the whole group forward if fewer than three data sources are reported.
 */
using System.Collections;
using System.Collections.Generic;
using ValriTo.ImmotionRoom.Tools.Unity3d.Tools;
using ValriTo.ImmotionRoom.LittleBoots.VR.PlayerController;
using ValriTo.ImmotionRoom.LittleBoots.SkeletalTracking.TrackingServiceManagement;
using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.VR;

namespace Valrito.ToachMove
{
    public class MotherStarship : MonoBehaviour
    {
        [Tooltip("Starting angle of the ship, in degrees")]
        public float StartingAngle = 0;
        [Tooltip("Origin around which this ship has to revolve")]
        public Vector3 RevolvingOrigin = Vector3.zero;
        [Tooltip("Distance of the ship from the origin")]
        public float Distance = 10;
        [Tooltip("Angular speed of the ship, in degrees/s")]
        public float AngularSpeed = 3f;

        float m_currentAngle;

        private void Start()
        {
            m_currentAngle = StartingAngle;
            StartCoroutine(MotherStarshipMove());
        }

        private IEnumerator MotherStarshipMove()
        {
            while(true)
            {
                transform.localPosition = RevolvingOrigin + new Vector3(Distance * Mathf.Cos(m_currentAngle * Mathf.Deg2Rad), 0, Distance * Mathf.Sin(m_currentAngle * Mathf.Deg2Rad));
                transform.localRotation = Quaternion.AngleAxis(-m_currentAngle, Vector3.up);
                // The angle grows by AngularSpeed degrees per second and is never wrapped; Cos and
                // Sin accept any size.
                m_currentAngle += Time.deltaTime * AngularSpeed;
                yield return 1;
            }
        }
    }

    public class MotherStarshipsManager : MonoBehaviour
    {
        int m_currentCarouselIdx;
        MotherStarship[] m_starships;

        public MotherStarship NextInCarousel
        {
            // The index is post-incremented and wrapped with modulo, so with 3 ships successive
            // reads return indices 0,1,2,0 and so on. With no child ships the modulo by zero
            // throws.
            get { return m_starships[m_currentCarouselIdx++ % m_starships.Length]; }
        }

        private void Start()
        {
            var controller = FindObjectOfType<IroomPlayerController>();

            if (controller != null)
            {
                StartCoroutine(AdjustForTrackingSensors());
            }

            m_starships = GetComponentsInChildren<MotherStarship>();
        }

        private IEnumerator AdjustForTrackingSensors()
        {
            // Polls once per frame until the tracking service reports it is tracking.
            while (!TrackingServiceManagerBasic.Instance.IsTracking)
            {
                yield return 0;
            }

            if (TrackingServiceManagerBasic.Instance.TrackingServiceEnvironment.DataSources.Count < 3)
            {
                // Moves the whole group 40 units along world forward.
                transform.position += 40 * Vector3.forward;
            }
        }
    }
}
