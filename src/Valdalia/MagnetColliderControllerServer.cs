/*
 * Adds a trigger circle collider on a child object on the magnet layer when the component wakes.
 * Once SetParametrs has been called, it resizes that collider from the body's radius every second
 * frame. Terminate destroys the child and then the component itself.
 */
using UnityEngine;

namespace Valdalia
{
    public class MagnetColliderControllerServer : MonoBehaviour
    {
        private const string GameObjectName = "MangetCollider";
        private const int UpdateInterval = 2;

        private CircleCollider2D magnetCollider;
        private IPlayerBody playerBody;
        
        private float radiusRatio;
        private float additionalRadius;

        private bool isInitParametrs;
        
        private void Awake()
        {
            GameObject magnetObject = new GameObject(GameObjectName);
            magnetObject.transform.parent = transform;
            magnetObject.transform.localPosition = Vector3.zero;
            magnetObject.layer = LayersConstants.MagnetLayer;
            magnetCollider = magnetObject.AddComponent<CircleCollider2D>();
            magnetCollider.isTrigger = true;
        }
        
        private void Update()
        {
            // Runs only on even frames. Until SetParametrs has run, playerBody is unset and the
            // resize is skipped.
            if (Time.frameCount % UpdateInterval == 0 && isInitParametrs)
            {
                UpdateMagnetSize();
            }
        }

        public void SetParametrs(IPlayerBody playerBody, float radiusRatio, float additionalRadius)
        {
            isInitParametrs = true;
            this.playerBody = playerBody;
            this.radiusRatio = radiusRatio;
            this.additionalRadius = additionalRadius;
        }

        public void Terminate()
        {
            Destroy(magnetCollider.gameObject);
            Destroy(this);
        }

        private void UpdateMagnetSize()
        {
            // The radius is the body radius scaled by (1 + radiusRatio) plus a flat extra.
            // Example: radius 2, ratio 0.5, extra 1 gives 2*0.5 + 2 + 1 = 4.
            magnetCollider.radius = playerBody.Radius * radiusRatio + playerBody.Radius + additionalRadius;
        }
    }
}
