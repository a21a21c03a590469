/*
 * Keeps bodies inside a square level centred on the origin. While a collider overlaps this
 * trigger, a body past half the level side on either axis is clamped back to the limit. Its
 * velocity is then reflected off that edge. The limits are set in Start from injected settings, so
 * they are zero until Start runs.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class Border : MonoBehaviour
    {
        private const string LayerTag = "Border";

        private float xPositionLimit;
        private float yPositionLimit;

        private LevelSettings levelSettings;

        [Inject]
        public void Constructor(LevelSettings levelSettings)
        {
            this.levelSettings = levelSettings;
        }

        private void Awake()
        {
            SetLayer();
        }

        private void Start()
        {
            // Half the side because the level is centred on the origin; a side of 100 gives limits
            // of ±50.
            xPositionLimit = levelSettings.LevelSideSize * 0.5f;
            yPositionLimit = levelSettings.LevelSideSize * 0.5f;
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            var physicalObj = other.GetComponent<IPhysicalObject>();

            if (physicalObj.IsNull())
                return;

            // Only bodies are pushed back; other physical objects are left alone.
            if(physicalObj is IBody)
            {
                if (IsReachedPositionLimit(other.transform.position))
                {
                    TranslatePosition(physicalObj);
                }
            }           
        }

        private void SetLayer()
        {
            // Only this object and its direct children get the layer, not deeper descendants.
            gameObject.layer = LayerMask.NameToLayer(LayerTag);
            foreach (Transform child in transform)
            {
                child.gameObject.layer = LayerMask.NameToLayer(LayerTag);
            }
        }

        private bool IsReachedPositionLimit(Vector2 position)
        {
            return Mathf.Abs(position.x) > xPositionLimit || Mathf.Abs(position.y) > yPositionLimit;
        }

        private void TranslatePosition(IPhysicalObject physicalObj)
        {
            KickBody(physicalObj);
        }

        private void ClampPosition(IBody body)
        {
            body.SetPosition(GetClampedPosition(body.Position));
        }

        private Vector3 GetClampedPosition(Vector3 position)
        {
            position.x = Mathf.Clamp(position.x, xPositionLimit * -1, xPositionLimit);
            position.y = Mathf.Clamp(position.y, yPositionLimit * -1, yPositionLimit);

            return position;
        }

        private void KickBody(IPhysicalObject physicalObj)
        {
            // Clamping comes first, then the velocity is reflected on each axis at or past its
            // limit.
            ClampPosition((IBody)physicalObj);

            Vector2 objPosition = physicalObj.gameObject.transform.position;
            Vector2 bodyVelocity = physicalObj.PhysicalBody.Velocity;

            if (Mathf.Abs(objPosition.x) >= xPositionLimit)
            {
                // The sign picks the left or right wall. E.g. velocity (4, 1) at x = 50 reflects
                // across normal (1, 0): (4, 1) - 2 * 4 * (1, 0) = (-4, 1).
                bodyVelocity = Vector2.Reflect(bodyVelocity, Vector2.right * Mathf.Sign(objPosition.x));
            }

            if (Mathf.Abs(objPosition.y) >= yPositionLimit)
            {
                bodyVelocity = Vector2.Reflect(bodyVelocity, Vector2.up * Mathf.Sign(objPosition.y));
            }

            physicalObj.PhysicalBody.SetVelocity(bodyVelocity);
        }
    }
}
