/*
 * Plays an optional 3D death sound, spawns a child copy of the death visual, turns the score and
 * multiplier texts toward the main camera, then runs a coroutine that fades and lifts both texts
 * for ShowTime seconds before destroying the whole object. BasicScore and ScoreMultiplier are
 * hidden from the inspector, so the code that creates this object has to set them before Start
 * runs, or the texts show their default zero.
 */
using UnityEngine;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Game class deputed to manage a bit of prettiness when an enemy gets killed (e.g. animations, sound effects, score visualization...)
    /// </summary>
    public class DeathEffect : MonoBehaviour
    {
        [Tooltip("Audio to play when this object gets generated due to an enemy death")]
        public AudioClip DeathAudio;
        [Tooltip("Visual game object to show when this object gets generated due to an enemy death (e.g. a particle system)")]
        public GameObject DeathPortal;
        [Tooltip("The text mesh object deputed to show the base score to the user")]
        public TextMesh ScoreVisualizer;
        [Tooltip("The text mesh object deputed to show the score multiplier to the user")]
        public TextMesh ScoreMultiplierVisualizer;
        [Tooltip("Score to display for the killing. Notice that this is the bare enemy score. The actual score will be calculated using a combo factor")]
        [HideInInspector]
        public int BasicScore;
        [Tooltip("Score multiplier factor for this killing (due to combos, particular killing modes, etc...)")]
        [HideInInspector]
        public int ScoreMultiplier;
        /// <summary>
        /// Whole seconds; with zero the fade loop never runs and the object is destroyed on the
        /// coroutine's first step.
        /// </summary>
        [Tooltip("Time for which these effects have to be shown, in seconds")]
        public int ShowTime;

        void Start()
        {
            //if an audio must be played, do it
            if (DeathAudio != null)
            {
                AudioSource audioSource = gameObject.AddComponent<AudioSource>();
                audioSource.clip = DeathAudio;
                audioSource.playOnAwake = true;
                audioSource.loop = false;
                audioSource.Play();
                // A blend of 1 makes the sound fully 3D, so its loudness depends on where this
                // object sits relative to the listener.
                audioSource.spatialBlend = 1;
            }

            //if an animation must be played, do it
            if (DeathPortal != null)
            {
                var clone = Instantiate(DeathPortal);
                // The one-argument SetParent keeps the clone's world position, and parenting ties
                // its lifetime to this object's Destroy at the end of the coroutine.
                clone.transform.SetParent(transform);
            }

            if (ScoreVisualizer != null)
            {
                //setting up the score visualizer appropriately
                ScoreVisualizer.transform.LookAt(new Vector3(Camera.main.transform.position.x,
                    ScoreVisualizer.transform.position.y,
                    Camera.main.transform.position.z));
                // Forward still points at the camera here, so the 0.01 nudge moves the text
                // slightly toward the viewer before the half turn below.
                ScoreVisualizer.transform.position = transform.position + 0.1f * Vector3.up + 0.01f * ScoreVisualizer.transform.forward;
                // The half turn points the text's forward away from the camera, the side from
                // which a TextMesh reads unmirrored.
                ScoreVisualizer.transform.rotation *= Quaternion.AngleAxis(180, Vector3.up);
                ScoreVisualizer.text = BasicScore.ToString();


                //setting up the score multiplier visualizer appropriately
                if (ScoreMultiplierVisualizer != null)
                {
                    // The multiplier sits 0.23 units under the score and copies its rotation, so
                    // both read as one label.
                    ScoreMultiplierVisualizer.transform.position = ScoreVisualizer.transform.position - 0.23f * Vector3.up;
                    ScoreMultiplierVisualizer.transform.rotation = ScoreVisualizer.transform.rotation;

                    // Tiers: 2 is yellow at normal size; 3 is orange at 1.4 times size; anything
                    // higher is red at 1.8 times size, each bigger tier lowered a little more to
                    // keep clear of the score.
                    if (ScoreMultiplier > 1)
                    {
                        ScoreMultiplierVisualizer.text = string.Format("x{0}", ScoreMultiplier);

                        if (ScoreMultiplier == 2)
                            ScoreMultiplierVisualizer.color = Color.yellow;
                        else if (ScoreMultiplier == 3)
                        {
                            ScoreMultiplierVisualizer.color = new Color(1, 0.4f, 0); //orange
                            // The cast truncates, so a font size of 15 becomes 21 rather than
                            // 21.5.
                            ScoreMultiplierVisualizer.fontSize = (int)(ScoreMultiplierVisualizer.fontSize * 1.4f);
                            ScoreMultiplierVisualizer.transform.position -= 0.031f * Vector3.up;
                        }
                        else
                        {
                            ScoreMultiplierVisualizer.color = Color.red;
                            ScoreMultiplierVisualizer.fontSize = (int)(ScoreMultiplierVisualizer.fontSize * 1.8f);
                            ScoreMultiplierVisualizer.transform.position -= 0.08f * Vector3.up;
                        }
                    }
                    else
                        ScoreMultiplierVisualizer.text = string.Empty; //(but it should never be the case...)     
                }
            }

            //animation of the visualizers and destruction of this game object
            StartCoroutine(ScoreVisualizerAnimation());
        }

        /// <summary>
        /// Will show the death effects in a spawned enemy and then destroy itself after a time.
        /// </summary>
        protected System.Collections.IEnumerator ScoreVisualizerAnimation()
        {
            // Without both texts there is nothing to animate, so it only waits out ShowTime before
            // the destroy.
            if (ScoreVisualizer == null || ScoreMultiplierVisualizer == null)
                yield return new WaitForSeconds(ShowTime);
            else
            {
                //little animation. the score and the multiplier value will fade from full-alpha to null-alpha while going upwards
                float currentTime = 0;

                Color startColor = ScoreVisualizer.color;
                Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0);

                // Read after Start has recoloured the multiplier, so the fade starts from its tier
                // colour.
                Color startMultColor = ScoreMultiplierVisualizer.color;
                Color endMultColor = new Color(startMultColor.r, startMultColor.g, startMultColor.b, 0);

                while (currentTime < ShowTime)
                {
                    // The lerp factor rises from 0 toward 1, so alpha never quite reaches zero
                    // before the object is destroyed.
                    ScoreVisualizer.color = Color.Lerp(startColor, endColor, currentTime / ShowTime);
                    // Texts rise 0.4 units per second; with ShowTime 2 they climb about 0.8 units.
                    ScoreVisualizer.transform.position += Vector3.up * 0.4f * Time.deltaTime;

                    ScoreMultiplierVisualizer.color = Color.Lerp(startMultColor, endMultColor, currentTime / ShowTime);
                    ScoreMultiplierVisualizer.transform.position += Vector3.up * 0.4f * Time.deltaTime;

                    currentTime += Time.deltaTime;
                    // Any non-null yield value just resumes the loop on the next frame.
                    yield return 1;
                }
            }

            Destroy(this.gameObject);
        }
    }
}
