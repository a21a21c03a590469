/*
 * Food item placed in a FoodQuad. BeEaten notifies its AttachedFoodQuad first and then hides the
 * item. Hiding disables the collider and sprite instead of destroying the object, so
 * SetActiveObj(true) can show the same instance again, and IsHided reports the current state.
 */
using Valdalia;
using UnityEngine;
using UnityEngine.Serialization;

namespace Valdalia
{
    public class FoodObject : BaseSpawnableObject, IFeed
    {
        private const string Tag = "Feed";
        
        private Transform cachedTransform;
        private Collider2D feedCollider;
        private SpriteRenderer feedSprite;
        
        
        private bool isHided;

        public int IndexInQuad { get; set; }
        public FoodData FoodData => spawnableObjectData as FoodData;
        public Vector2 Position => cachedTransform.position;
        public float MassValue => FoodData.MassValue;
        public bool IsHided => isHided;
        public FoodQuad AttachedFoodQuad { get; set; }
        
        private void Awake()
        {
            cachedTransform = transform;
            // Both components are read here, and SetActiveObj needs both to exist on this
            // GameObject.
            feedCollider = gameObject.GetComponent<Collider2D>();
            feedSprite = gameObject.GetComponent<SpriteRenderer>();
        }

        public void BeEaten()
        {
            // AttachedFoodQuad must be set before this runs.
            AttachedFoodQuad.OnFoodUnitEaten(this);
            
            SetActiveObj(false);
        }

        public void SetActiveObj(bool isActive)
        {
            isHided = !isActive;
            
            feedCollider.enabled = isActive;
            feedSprite.enabled = isActive;
        }
    }
}
