/*
 * A SimpleEnemy variant that fades in, lingers and then floats away. ChangeAppearenceWithTime
 * first runs TakeGhostToLife, a half-second Evocating phase followed by Staying. It then fades
 * renderer alpha toward FinalAlpha until InteractableTime has elapsed and calls Disappear, which
 * starts MakeGhostDisappear: the ghost rises while its alpha drops to zero over FlyawayTime, and
 * then the object is destroyed. m_currentStatus gates interaction, so triggers, collisions and
 * IsInteractable pass through only while Evocating or Staying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Valrito.ToachMove
{
    public class PhantomEnemy : SimpleEnemy
    {
        enum PhantomStatus
        {
            None,
            Evocating,
            Staying,
            FlyingAway,
            Dead
        }

        private const float FinalAlpha = 0.3f;
        private const float FlyawayTime = 3.2f;
        private const float FlyawaySpeed = 0.75f;

        PhantomStatus m_currentStatus;
        float m_currentLifeTime;

        protected override void Start()
        {
            base.Start();
        }

        public override bool IsInteractable
        {
            get { return m_currentStatus == PhantomStatus.Evocating || m_currentStatus == PhantomStatus.Staying; }
        }

        protected override void Die()
        {
            // Status is set before base.Die so IsInteractable is already false while the base
            // handling runs.
            m_currentStatus = PhantomStatus.Dead;

            base.Die();
        }

        public override void OnExternalTriggerEnter(GameObject sender, Collider other)
        {
            if (m_currentStatus == PhantomStatus.Staying || m_currentStatus == PhantomStatus.Evocating)
            {
                base.OnExternalTriggerEnter(sender, other);
            }
        }

        public override void OnExternalCollisionEnter(GameObject sender, Collision collision)
        {
            if(m_currentStatus == PhantomStatus.Staying || m_currentStatus == PhantomStatus.Evocating)
            {
                base.OnExternalCollisionEnter(sender, collision);
            }
        }

        protected override void Disappear()
        {
            StartCoroutine(MakeGhostDisappear());
        }

        protected override IEnumerator ChangeAppearenceWithTime()
        {           
            yield return StartCoroutine(TakeGhostToLife());

            while(m_currentStatus == PhantomStatus.None)
            {
                yield return 1;
            }

            var renders = GetComponentsInChildren<Renderer>();
            
            while(m_currentLifeTime < InteractableTime)
            {
                yield return 1;
                m_currentLifeTime += Time.deltaTime;
                // With an InteractableTime of 5, a lifetime of 2.5 gives alpha 0.7*0.5+0.3 = 0.65.
                // Alpha reaches FinalAlpha 0.3 when the lifetime hits InteractableTime.
                float alpha = 0.7f * (1f-(m_currentLifeTime / InteractableTime)) + FinalAlpha;

                foreach(var render in renders)
                {
                    // Only materials exposing _Color, the property Material.color reads and
                    // writes, are faded.
                    if(render.material.HasProperty("_Color"))
                    {
                        render.material.color = new Color(render.material.color.r, render.material.color.g, render.material.color.b, alpha);
                    }
                }                
            }

            Disappear();
        }

        /// <summary>
        /// Takes the enemy to life, i.e. makes it interactable
        /// </summary>
        private IEnumerator TakeGhostToLife()
        {
            m_currentStatus = PhantomStatus.Evocating;
            yield return new WaitForSeconds(0.5f);
            // Lifetime starts at 0.5 to count the evocation wait already spent.
            m_currentLifeTime = 0.5f;
            m_currentStatus = PhantomStatus.Staying;
        }


        /// <summary>
        /// Makes the ghost disappear
        /// </summary>
        private IEnumerator MakeGhostDisappear()
        {
            m_currentStatus = PhantomStatus.FlyingAway;
            var renders = GetComponentsInChildren<Renderer>();
            // Fly-away continues the same lifetime counter, so it runs from InteractableTime to
            // InteractableTime plus FlyawayTime.
            float totalTime = InteractableTime + FlyawayTime;

            while (m_currentLifeTime < totalTime)
            {
                yield return 1;
                m_currentLifeTime += Time.deltaTime;           
                // Rises FlyawaySpeed units per second in local space.
                transform.localPosition += new Vector3(0f, Time.deltaTime * FlyawaySpeed, 0f);
                // Alpha falls linearly from FinalAlpha to 0. Halfway through the 3.2 s, at 1.6 s
                // in, it is 0.3*0.5 = 0.15.
                float alpha = FinalAlpha * (1f - ((m_currentLifeTime - InteractableTime) / (totalTime - InteractableTime)));

                foreach (var render in renders)
                {
                    if (render.material.HasProperty("_Color"))
                    {
                        render.material.color = new Color(render.material.color.r, render.material.color.g, render.material.color.b, alpha);
                    }
                }
            }

            Destroy(gameObject);
        }
    }
}
