using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Valrito.ToachMove
{

    /// <summary>
    /// Game class deputed to manage all the stuff regarding objects that will give bonuses to the player,
    /// e.g. their generation depending on progress in the game.
    /// Notice that this class doesn't deal with death of bonuses.
    /// </summary>
    public class BonusesManager : MonoBehaviour
    {
        [Tooltip("Bonuses that can be spawned by this manager, divided by height (first element is for lower level, second for mid and third for highest level)")]
        public EnemyGenerationData[] SpawnableBonuses;
        [Tooltip("Interval after which a new bonus has to be spawned (x value: lower threshold, y value: high threshold). Time is the one that passes between generation of second bonus of batch and new generation of first bonus of next batch")]
        public Vector2 SpawnTime;
        [Tooltip("Dimension of game area")]
        public DimAsGameArea GameAreaDim;
        [Tooltip("Slots for each side of the game area. On Y axis, they're always three")]
        public Vector3Int GameAreaSlots;
        [Tooltip("Portal to show before generating an object")]
        public GameObject Portal;
        [Tooltip("If the W component of this element is different than 0, then the manager will spawn bonuses all in the position indicated by X,Y,Z components. Useful in debugging situations")]
        public Vector4 GenerationPosition;
        //height at which a bonus can be spawned (normalized between 0 and 1)
        float[] SpawningHeightProp = new float[] {
            0.17f, //low
            0.53f, //mid
            1.15f  //high
        };
        private System.Random m_rnd;
        private float m_playerHeight;

        /// <summary>
        /// A single System.Random serves every bonus spawned by this manager, for heights, slots
        /// and types.
        /// </summary>
        private void Start()
        {
            m_rnd = new System.Random();
        }

        /// <summary>
        /// Restart bonuses generation.
        /// </summary>
        public void Reset()
        {
            // Stopping first ends the spawn loop and any pending GenerateBonus, so no coroutine
            // later touches the bonuses and portals destroyed below.
            StopAllCoroutines();

            // Every spawned bonus and portal is parented to this transform, so this clears the
            // whole area. Destroy takes effect at frame end, so the iteration is not disturbed.
            foreach (Transform child in transform)
            {
                if (child.GetInstanceID() != transform.GetInstanceID())
                    Destroy(child.gameObject);
            }

            StartCoroutine(SpawnBonuses());
        }

        /// <summary>
        /// Generates bonuses every some seconds, depending on game progress.
        /// </summary>
        IEnumerator SpawnBonuses()
        {
            // The player's height is read once per reset, after one second. A CharacterController
            // must be in the scene by then.
            yield return new WaitForSeconds(1);
            m_playerHeight = FindObjectOfType<CharacterController>().height;

            while (true)
            {
                // Only one bonus is spawned per cycle. The gap between spawns is SpawnTime.x/2
                // plus a random value in [x, y]; e.g. (4, 8) gives 6 to 10 seconds.
                yield return new WaitForSeconds(SpawnTime.x / 2f);
                StartCoroutine(SpawnBonus(0));
                yield return new WaitForSeconds(Random.Range(SpawnTime.x, SpawnTime.y));
            }
        }

        /// <summary>
        /// Spawns a new bonus in a randomized position in the game area taking an already
        /// selected (but useless) index into account (because useless, the game takes that index only for
        /// debug purposes on Unity editor).
        /// </summary>
        /// <param name="index">Index of spawn (0: first spawn of batch, 1: second spawn of batch)</param>
        IEnumerator SpawnBonus(int index)
        {
            // 0 low, 1 mid, 2 high. It indexes both the Enemy array of the chosen entry and
            // SpawningHeightProp, so each Enemy array needs three elements.
            int heightCategory = m_rnd.Next(0, 3);
            // Advances the generator by 1 to 30 extra draws before the bonus type is picked.
            for (int k = m_rnd.Next(0, 30); k >= 0; k--)
                m_rnd.Next();
            SimpleEnemy newBonus = Instantiate(SpawnableBonuses[m_rnd.Next(0, SpawnableBonuses.Length)].Enemy[heightCategory]);
            // Bonuses always get the mid dimension, with no scaling or score set here.
            newBonus.Dimension = SimpleEnemyDimStatus.Mid;
            // The bonus stays inactive until GenerateBonus shows it.
            newBonus.gameObject.SetActive(false);

            int[] slotIndices = null;
            Vector3 pos;
            int trialCount = 0;
            // Picks random slots until the bounding box, rotated like the game area, overlaps no
            // collider. The slot centre is offset from the area centre; e.g. scale.x 4 with 4
            // slots puts slot 0 at -1.5 and slot 3 at +1.5. The height is a fraction of the player
            // height, and the high row at 1.15 is above it.
            do
            {
                slotIndices = new int[] { m_rnd.Next(0, GameAreaSlots.x), heightCategory, m_rnd.Next(0, GameAreaSlots.z) };
                //computation of new position
                pos = GameAreaDim.transform.position + (GameAreaDim.transform.rotation * new Vector3(
                    (slotIndices[0] + 0.5f) * GameAreaDim.transform.localScale.x / GameAreaSlots.x - (GameAreaDim.transform.localScale.x / 2),
                    SpawningHeightProp[slotIndices[1]] * m_playerHeight,
                    (slotIndices[2] + 0.5f) * GameAreaDim.transform.localScale.z / GameAreaSlots.z - (GameAreaDim.transform.localScale.z / 2)));

                trialCount++;
                // After 100 tries the last candidate is used even if it still overlaps.
                if (trialCount == 100)
                    break;
            }
            while (Physics.OverlapBox(pos + newBonus.BoundingBox.center, newBonus.BoundingBox.size / 2, GameAreaDim.transform.rotation).Length > 0);

            newBonus.HeightPositioning = slotIndices[1];
            newBonus.transform.SetParent(transform, true);
            // A non-zero W forces every bonus to X,Y,Z. The portal is still placed at the randomly
            // chosen slot.
            newBonus.transform.position = GenerationPosition.w != 0 ?
                new Vector3(GenerationPosition.x, GenerationPosition.y, GenerationPosition.z) :
                pos;
            // The target keeps the bonus's own height, so it only turns around the vertical axis
            // to face the area centre.
            newBonus.transform.rotation = Quaternion.LookRotation(new Vector3(
                GameAreaDim.transform.position.x,
                newBonus.transform.position.y,
                GameAreaDim.transform.position.z) - newBonus.transform.position, Vector3.up);


            GameObject portalObj = null;
            if (Portal != null) //portal, if there and enabled, gets showed before creating the bonus
            {
                portalObj = Instantiate(Portal);
                // The portal sits on the ground plane (world y 0) under the slot.
                portalObj.transform.position = new Vector3(pos.x, 0, pos.z);
                portalObj.transform.SetParent(transform, true);
            }
            StartCoroutine(GenerateBonus(newBonus, portalObj));
            yield break;
        }

        /// <summary>
        /// Eventually shows a particle effect and activates a spawned bonus,
        /// taking its generation characteristics into account.
        /// If the manager each time shows a portal and after some seconds generates the bonus, it's simple enough to deal with those cases 
        /// from here.
        /// </summary>
        /// <param name="newBonus">Newly spawned bonus</param>
        /// <param name="portal">Portal object, it could be null</param>
        IEnumerator GenerateBonus(SimpleEnemy newBonus, GameObject portal)
        {
            if (portal == null)
            {
                newBonus.gameObject.SetActive(true);
                yield break;
            }

            // With a portal the bonus appears 0.6 seconds later, and the portal is removed at that
            // moment.
            yield return new WaitForSeconds(0.6f);
            newBonus.gameObject.SetActive(true);
            Destroy(portal);
        }
    }
}
