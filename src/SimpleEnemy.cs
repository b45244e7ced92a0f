using System.Collections;
using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.Avateering.Collisions;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Enemy (or bonus) that the player can hit for InteractableTime seconds after it appears; then it
    /// disappears without giving any score. Hits arrive from its child colliders through
    /// SendCollisionToGameObject.
    /// </summary>
    public class SimpleEnemy : MonoBehaviour, IGetExternalCollisionEvents
    {
        [Tooltip("Box occupied by the enemy, relative to its position; the place where it spawns must be free of colliders in this box")]
        public Bounds BoundingBox;
        [Tooltip("Effect to show where the enemy gets killed")]
        public DeathEffect DeathEffectPrefab;
        [Tooltip("Time for which the enemy can be hit, in seconds")]
        public float InteractableTime = 4;
        [Tooltip("Score given to the player for killing this enemy, before the score multiplier")]
        public int Score = 1000;
        [HideInInspector]
        public SimpleEnemyDimStatus Dimension;
        [Tooltip("Height at which the enemy has been spawned (0: low, 1: mid, 2: high)")]
        [HideInInspector]
        public int HeightPositioning;

        private bool m_isInteractable;

        /// <summary>
        /// True once the player has killed this enemy
        /// </summary>
        public bool IsDead { get; private set; }

        /// <summary>
        /// True while a hit of the player kills this enemy
        /// </summary>
        public virtual bool IsInteractable
        {
            get { return m_isInteractable; }
        }

        protected virtual void Start()
        {
            StartCoroutine(ChangeAppearenceWithTime());
        }

        /// <summary>
        /// Keeps the enemy interactable for InteractableTime seconds, then makes it disappear.
        /// </summary>
        protected virtual IEnumerator ChangeAppearenceWithTime()
        {
            m_isInteractable = true;
            yield return new WaitForSeconds(InteractableTime);
            Disappear();
        }

        /// <summary>
        /// Removes the enemy without giving any score
        /// </summary>
        protected virtual void Disappear()
        {
            m_isInteractable = false;
            Destroy(gameObject);
        }

        /// <summary>
        /// Kills the enemy: gives its score to the player, shows the death effect, activates the bonus
        /// it carries, if any, and destroys it.
        /// </summary>
        protected virtual void Die()
        {
            IsDead = true;
            m_isInteractable = false;

            GameManager gameManager = FindObjectOfType<GameManager>();
            int scoreMultiplier = gameManager.ScoreMultiplier;
            gameManager.Score += Score * scoreMultiplier;

            if (DeathEffectPrefab != null)
            {
                DeathEffect deathEffect = Instantiate(DeathEffectPrefab);
                deathEffect.transform.position = transform.position;
                deathEffect.BasicScore = Score;
                deathEffect.ScoreMultiplier = scoreMultiplier;
            }

            GameBonus bonus = GetComponent<GameBonus>();
            if (bonus != null)
                bonus.ActivateBonus(null);

            Destroy(gameObject);
        }

        public virtual void OnExternalTriggerEnter(GameObject sender, Collider other)
        {
            OnHit(other);
        }

        public virtual void OnExternalCollisionEnter(GameObject sender, Collision collision)
        {
            OnHit(collision.collider);
        }

        /// <summary>
        /// Kills the enemy if it's hit, while interactable, by one of the colliders of the player's body
        /// </summary>
        private void OnHit(Collider other)
        {
            if (IsDead || !IsInteractable)
                return;

            if (AvatarCollidersProps.IsAvatarHandCollider(other) || other.tag == "PlayerHands" || other.tag == "PlayerHead" ||
                other.tag == "PlayerForeArm" || other.tag == "PlayerLowerLeg" || other.tag == "PlayerHeel")
                Die();
        }
    }
}
