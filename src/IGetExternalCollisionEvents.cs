using UnityEngine;

namespace Valrito.ToachMove
{
    /// <summary>
    /// Implemented by objects that want the collisions of other objects, e.g. of their children,
    /// forwarded by SendCollisionToGameObject.
    /// </summary>
    public interface IGetExternalCollisionEvents
    {
        void OnExternalTriggerEnter(GameObject sender, Collider other);
        void OnExternalCollisionEnter(GameObject sender, Collision collision);
    }
}
