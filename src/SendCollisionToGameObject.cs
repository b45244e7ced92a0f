/*
 * Relays this object's trigger and collision enters to an IGetExternalCollisionEvents component on
 * CollisionInterestedObject. It passes this GameObject as the sender, and events are forwarded
 * only while this object has a parent.
 */
using UnityEngine;

namespace Valrito.ToachMove
{
    public class SendCollisionToGameObject : MonoBehaviour
    {
        public GameObject CollisionInterestedObject;

        void OnTriggerEnter(Collider other)
        {
            if (transform.parent != null)
            {
                // Looked up on every event; nothing is sent if the target has no such component.
                var interestedScript = CollisionInterestedObject.GetComponent<IGetExternalCollisionEvents>();

                if (interestedScript != null)
                {
                    interestedScript.OnExternalTriggerEnter(gameObject, other);
                }
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (transform.parent != null)
            {
                var interestedScript = CollisionInterestedObject.GetComponent<IGetExternalCollisionEvents>();

                if (interestedScript != null)
                {
                    interestedScript.OnExternalCollisionEnter(gameObject, collision);
                }
            }
        }
    }
}
