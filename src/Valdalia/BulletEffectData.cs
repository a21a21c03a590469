/*
 * Data asset for bullet abilities: the bullet prefab, the share of the owner's mass each shot
 * costs, the destruction and interaction modes, and a nested ability. Applying it chains UseEffect
 * onto the caller's success callback before sending the usual apply signal. Subclasses choose
 * which BulletBehaviour goes on a spawned bullet by overriding AddBulletComponents, while every
 * subclass shares BulletEffectData as its Type key.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "BulletEffectData", menuName = "Objects/Bullets/BulletEffectData")]
    public class BulletEffectData : BaseEffectData
    {
        private const string ObjectTag = "Bullet";

        public enum Destruction
        {
            DestroyWhenStoped,
            NonDestroy
        }
        
        public enum Interaction
        {
            Eat,
            Destroy
        }

        [Header("BulletEffectData")]
        [SerializeField]
        GameObject bulletPrefab;
        
        /// <summary>
        /// Kept in percent for the inspector and converted to a 0–1 ratio by MassSubtractionRatio.
        /// </summary>
        [Tooltip("0 means bullets don't spend owner mass. 100 means evert bullet spend full bullet mass of owner body")]
        [Range(0, 100)]
        [SerializeField]
        private float massSubtractionRatioInPercents = 100f;
        
        [SerializeField] 
        private Destruction destructionType;

        [SerializeField]
        private Interaction interactionType;
        
        [SerializeField]
        private float mass = 1.767f;

        [SerializeField]
        private AbilityData abilityData;
        
        public GameObject BulletPrefab => bulletPrefab;
        /// <summary>
        /// Percent to fraction: 100 gives 1.0 and 25 gives 0.25.
        /// </summary>
        public float MassSubtractionRatio => massSubtractionRatioInPercents * 0.01f;
        public float Mass => mass;
        public Interaction InteractionType => interactionType;
        public Destruction DestructionType => destructionType;
        public AbilityData AbilityData => abilityData;
        
        /// <summary>
        /// Pinned to the base class, so the Default and Eating variants report the same Type as
        /// plain bullet data.
        /// </summary>
        public override Type Type => typeof(BulletEffectData);

        public override void Apply(ValdaliaPlayer player, GameObject sender, GameObject target, Action successCallback = null, Action onCompleteCallback = null)
        {
            // Combining with += also works when the caller passed no callback, since adding to a
            // null delegate yields just the added one. The caller's callback runs first, then
            // UseEffect.
            Action applySuccesCallback = () => UseEffect(player, null);
            successCallback += applySuccesCallback;
            
            base.Apply(player, sender, target, successCallback, onCompleteCallback);
        }

        public override BaseEffect GetEffect(ValdaliaPlayer player)
        {
            return new BulletEffect(player, this, Duration, Type, Level);
        }
        
        /// <summary>
        /// Default hook that attaches the plain BulletBehaviour; subclasses replace it with their
        /// own behaviour type.
        /// </summary>
        public virtual void AddBulletComponents(GameObject gameObject)
        {
            AddBulletBehaviour<BulletBehaviour>(gameObject);
        }

        protected void AddBulletBehaviour<T>(GameObject gameObject) where T : BulletBehaviour
        {
            // Hands this asset to the new behaviour so it can read the bullet settings.
            gameObject.AddComponent<T>().SetData(this);
        }
    }
}
