using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Game class deputed to manage all the stuff regarding enemies, e.g. 
    /// their generation depending on progress in the game.
    /// Notice that this class doesn't deal with death of enemies.
    /// </summary>
    public class EnemiesManager : MonoBehaviour
    {
        [Tooltip("Enemies that can be spawned by this manager, divided by height (first element is for lower level, second for mid and third for highest level)")]
        public EnemyGenerationData[] SpawnableEnemies;
        [Tooltip("Interval after which a new enemy has to be spawned (x value: lower threshold, y value: high threshold). Time is the one that passes between generation of second enemy of batch and new generation of first enemy of next batch")]
        public Vector2 SpawnTime;
        [Tooltip("Dimension of game area")]
        public DimAsGameArea GameAreaDim;
        [Tooltip("Slots for each side of the game area. On Y axis, they're always three")]
        public Vector3Int GameAreaSlots;
        [Tooltip("Portal to show before generating an object. Number of portals should be equal to 3or to 0. If it is 0, the game will assume enemies will not generate by portals but by another place and will arrive inside the game area showing a trail")]
        public GameObject[] Portals;
        [Tooltip("Material of certain parts of the enemies, corresponding to the height at which enemy gets generated. Must be 4, with first one regarding low-generated enemies. Fourth one actually is material for dying enemies")]
        public Material[] SpawningHeightMaterials;
        [Tooltip("Trail objects of certain parts of the enemies, corresponding to the height at which enemy gets generated. Must be 3, with first one regarding low-generated enemies")]
        public GameObject[] SpawningHeightTrails;
        [Tooltip("If the W component of this element is different than 0, then the manager will spawn enemies all in the position indicated by X,Y,Z components. Useful in debugging situations")]
        public Vector4 GenerationPosition;
        //height at which an enemy can be spawned (normalized between 0 and 1)
        float[] SpawningHeightProp = new float[] {
            0.17f, //low
            0.53f, //mid
            1.15f  //high
        };
        [Tooltip("Percentage of enemy to spawn for each dimension type. First number represents how many of the spawned enemies have to be small enemies; second is for mid enemies; third for big enemies")]
        public float[] ToSpawnDimensionsPercent = new float[] { 0.33f, 0.33f, 0.33f };
        private System.Random m_rnd;
        private float m_playerHeight;
        private SimpleEnemy[] m_generatedEnemies;
        private SimpleEnemyDimStatus[] m_toSpawnEnemiesDims;
        private int m_spawnedEnemiesCount;
        private Vector2 m_originalSpawnTime;
        // number of rages still running; the last one to end restores SpawnTime
        private int m_activeRages;

        private void Awake()
        {
            // Captured before anything can change SpawnTime, so Reset and the rage can restore the
            // configured interval.
            m_originalSpawnTime = SpawnTime;
        }

        private void Start()
        {
            m_rnd = new System.Random();
            m_generatedEnemies = new SimpleEnemy[2];
        }

        /// <summary>
        /// Restart enemies generation.
        /// </summary>
        public void Reset()
        {
            // Stops the spawn loop, pending GenerateEnemy calls and any rage. A stopped rage never
            // restores SpawnTime, hence the explicit restore.
            StopAllCoroutines();
            SpawnTime = m_originalSpawnTime;
            m_activeRages = 0;

            foreach (Transform child in transform)
            {
                if (child.GetInstanceID() != transform.GetInstanceID())
                    Destroy(child.gameObject);
            }

            StartCoroutine(SpawnEnemies());
        }

        /// <summary>
        /// Generates enemies every some seconds, depending on game progress.
        /// </summary>
        IEnumerator SpawnEnemies()
        {
            yield return new WaitForSeconds(1);
            // A CharacterController must be in the scene after the one-second wait.
            m_playerHeight = FindObjectOfType<CharacterController>().height;

            //computing enemies to spawn dimensions by basic probability
            m_toSpawnEnemiesDims = new SimpleEnemyDimStatus[Mathf.CeilToInt(FindObjectOfType<TimeRemainingManager>().TimeMilestones[0] / SpawnTime.y)];
            int id = 0;
            for (int i = 0; i < 3; i++)
            {
                // Each share is truncated; e.g. 0.33 × 12 = 3.96 gives 3, so 9 slots are filled
                // and 3 keep the enum default. The truncated shares together must not exceed the
                // array length.
                for (int k = 0; k < (int)(ToSpawnDimensionsPercent[i] * m_toSpawnEnemiesDims.Length); k++)
                    m_toSpawnEnemiesDims[id++] = SimpleEnemyDimStatusUtilities.ToDimStatus(i);
            }
            // Shuffles the order. Once the list is used up, spawns cycle through it again in the
            // same order.
            m_toSpawnEnemiesDims = m_toSpawnEnemiesDims.OrderBy(a => Random.value).ToArray();
            m_spawnedEnemiesCount = 0;

            while (true)
            {
                //spawning two enemies at an interval of 0.5 seconds, then waiting for some time depending on game speed
                //and spawning other two enemies again
                StartCoroutine(SpawnEnemy(0));
                yield return new WaitForSeconds(0.5f);
                // Waiting on SpawnEnemy only covers placement. Activation runs in its own
                // GenerateEnemy coroutine.
                yield return StartCoroutine(SpawnEnemy(1));

                float spawnTime = Random.Range(SpawnTime.x, SpawnTime.y);
                float currentTime = 0;
                // Waits in 0.1 second steps, leaving early once both enemies of this batch are
                // destroyed (Unity null) or dead.
                while (currentTime < spawnTime)
                {
                    yield return new WaitForSeconds(0.1f);
                    currentTime += 0.1f;

                    //whether spawning of an enemy doesn't have to be delayed too much
                    //or some generated enemy is dead, get out of the loop for spawning next enemy as soon as possible
                    if ((null == m_generatedEnemies[0] || m_generatedEnemies[0].IsDead) &&
                        (null == m_generatedEnemies[1] || m_generatedEnemies[1].IsDead))
                        break;
                }
            }
        }

        /// <summary>
        /// Spawns a new enemy in a randomized position in the game area taking an already
        /// selected (but useless) index into account (because useless, the game takes that index only for
        /// debug purposes on Unity editor).
        /// </summary>
        /// <param name="index">Index of spawn (0: first spawn of batch, 1: second spawn of batch)</param>
        IEnumerator SpawnEnemy(int index)
        {
            //simple basic probabilitt computation that enemy to spawn will match an already predicted one
            var dimStatus = m_toSpawnEnemiesDims[m_spawnedEnemiesCount % m_toSpawnEnemiesDims.Length];

            // 0 low, 1 mid, 2 high. It indexes the Enemy array, SpawningHeightProp, the materials,
            // the trails and the portals.
            int heightCategory = m_rnd.Next(0, 3);
            int type = Random.Range(0, SpawnableEnemies.Length);
            // Slot 0 or 1 is overwritten every batch, so only the latest pair is checked by the
            // wait loop.
            SimpleEnemy newEnemy = m_generatedEnemies[index] = Instantiate(SpawnableEnemies[type].Enemy[heightCategory]);
            // Scale, interactable time and score all come from the dimension index; e.g. with the
            // defaults a mid enemy has scale 1, 4 seconds and 1000 points.
            newEnemy.transform.localScale = Vector3.one * SpawnableEnemies[type].ScalesForDims[dimStatus.ToInt()];
            newEnemy.InteractableTime = SpawnableEnemies[type].InteractibleTimeForDims[dimStatus.ToInt()];
            newEnemy.Score = SpawnableEnemies[type].ScoresForDims[dimStatus.ToInt()];
            newEnemy.Dimension = dimStatus;
            newEnemy.gameObject.SetActive(false);
            // Counted before placement, so every call uses up one entry of the list.
            m_spawnedEnemiesCount++;

            int[] slotIndices = null;
            Vector3 pos;
            int trialCount = 0;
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
            while (Physics.OverlapBox(pos + newEnemy.BoundingBox.center, newEnemy.BoundingBox.size / 2, GameAreaDim.transform.rotation).Length > 0);

            newEnemy.HeightPositioning = slotIndices[1];
            newEnemy.transform.SetParent(transform, true);
            // A non-zero W forces every enemy to X,Y,Z. The portal still uses the random slot.
            newEnemy.transform.position = GenerationPosition.w != 0 ?
                new Vector3(GenerationPosition.x, GenerationPosition.y, GenerationPosition.z) :
                pos;
            // Only a yaw toward the area centre, since the target keeps the enemy's height.
            newEnemy.transform.rotation = Quaternion.LookRotation(new Vector3(
                GameAreaDim.transform.position.x,
                newEnemy.transform.position.y,
                GameAreaDim.transform.position.z) - newEnemy.transform.position, Vector3.up);

            //if there are portals show one, then spawn enemy, otherwise just spawn it
            if (Portals.Length == 0)
            {
                (newEnemy as TronCandyEnemy).SetEnemyColor(SpawningHeightMaterials[slotIndices[1]],
                    Instantiate(SpawningHeightTrails[slotIndices[1]])); //a tron candy knows how to set its material depending on height so let's do this
                (newEnemy as TronCandyEnemy).DeathLumenMaterial = SpawningHeightMaterials[3];
                StartCoroutine(GenerateEnemy(newEnemy, null));
            }
            else
            {
                //portal
                //portal gets hooked to game area so that when game area disappears portal does also
                //(notice that it would've not ben possible if the instantiated object were the parent of game area...)
                GameObject portalObj = Instantiate(Portals[Mathf.Min(slotIndices[1], Portals.Length - 1)]);
                portalObj.transform.position = new Vector3(pos.x, 0, pos.z);
                // Parented here so Reset destroys it with the enemies.
                portalObj.transform.SetParent(transform, true);
                StartCoroutine(GenerateEnemy(newEnemy, portalObj));
            }
            yield break;
        }

        /// <summary>
        /// Eventually shows a particle effect and activates a spawned enemy,
        /// taking its generation characteristics into account.
        /// If the manager each time shows a portal and after some seconds generates the enemy, it's simple enough to deal with those cases 
        /// from here.
        /// </summary>
        /// <param name="newEnemy">Newly spawned enemy</param>
        /// <param name="portal">Portal object, it could be null</param>
        IEnumerator GenerateEnemy(SimpleEnemy newEnemy, GameObject portal)
        {
            if (portal == null)
            {
                newEnemy.gameObject.SetActive(true);
                yield break;
            }

            yield return new WaitForSeconds(0.7f);
            newEnemy.gameObject.SetActive(true);
            // Unity's null check also catches a destroyed enemy. The portal stays until the enemy
            // is gone or no longer interactable.
            while (null != newEnemy && newEnemy.IsInteractable)
                yield return new WaitForSeconds(0.1f);
            Destroy(portal);
        }
        IEnumerator TemporaryRageCoroutine(float time)
        {
            // The batch interval drops to 0.25 to 0.65 seconds. The dimension list keeps the
            // length it had at the start.
            m_activeRages++;
            SpawnTime = new Vector2(0.25f, 0.65f);
            yield return new WaitForSeconds(time);
            // Only the last rage to end restores the original interval.
            if (--m_activeRages == 0)
                SpawnTime = m_originalSpawnTime;
        }
        /// <summary>
        /// Activates for a limited amount of time an "enemy rage", that is a setting of minimal spawn time to a fixed value.
        /// </summary>
        /// <param name="time">Tiem for which this "rage" status must act</param>
        public void StartTemporaryEnemyRage(float time)
        {
            StartCoroutine(TemporaryRageCoroutine(time));
        }
    }

    [System.Serializable]
    public class EnemyGenerationData
    {
        [Tooltip("Enemy object to generate, as medium version. Array is ordered by height (first element is for lower level, second for mid and third for highest level)")]
        public SimpleEnemy[] Enemy;
        [Tooltip("Scale of the various dimensions of objects, from littlest version to biggest one")]
        public float[] ScalesForDims = new float[] { 0.5f, 1, 2 };
        [Tooltip("Score of the various dimensions of objects, from littlest version to biggest one")]
        public int[] ScoresForDims = new int[] { 500, 1000, 2000 };
        [Tooltip("Interactible time of the various dimensions of objects, from littlest version to biggest one")]
        public float[] InteractibleTimeForDims = new float[] { 5, 4, 3 };
    }
}
