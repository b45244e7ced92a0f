using System.Collections;
using UnityEngine;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Enemy that takes off from a mother starship and flies to its spawn place showing a trail; it
    /// can be hit only once it has arrived.
    /// </summary>
    public class TronCandyEnemy : SimpleEnemy
    {
        [Tooltip("Renderers of the parts of the enemy that take the color of its spawning height")]
        public Renderer[] ColoredParts;
        [Tooltip("Time needed to fly from the mother starship to the spawn place, in seconds")]
        public float FlightTime = 1.5f;
        [HideInInspector]
        public Material DeathLumenMaterial;

        private GameObject m_trail;

        /// <summary>
        /// Colors the enemy parts and attaches the trail to the enemy
        /// </summary>
        /// <param name="material">Material of the spawning height</param>
        /// <param name="trail">Trail of the spawning height</param>
        public void SetEnemyColor(Material material, GameObject trail)
        {
            foreach (Renderer part in ColoredParts)
                part.material = material;

            m_trail = trail;
            m_trail.transform.SetParent(transform, false);
        }

        /// <summary>
        /// Flies from the next mother starship to the spawn place, then behaves as a simple enemy.
        /// </summary>
        protected override IEnumerator ChangeAppearenceWithTime()
        {
            Vector3 spawnPosition = transform.position;
            Vector3 startPosition = FindObjectOfType<MotherStarshipsManager>().NextInCarousel.transform.position;
            float flightTime = 0;

            while (flightTime < FlightTime)
            {
                transform.position = Vector3.Lerp(startPosition, spawnPosition, flightTime / FlightTime);
                yield return null;
                flightTime += Time.deltaTime;
            }

            transform.position = spawnPosition;
            yield return StartCoroutine(base.ChangeAppearenceWithTime());
        }

        protected override void Die()
        {
            foreach (Renderer part in ColoredParts)
                part.material = DeathLumenMaterial;

            base.Die();
        }
    }
}
