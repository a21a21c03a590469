/*
 * Effect data for a magnet effect, with pull speed, radius ratio and extra radius settings.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "MagnetEffect", menuName = "Objects/Effect/MagnetEffect")]
    public class MagnetEffectData : EffectData
    {
        [Header("Magnet Effect Data")]
        [SerializeField]
        private float magnetSpeed = 10f;

        [SerializeField]
        private float radiusRatio = 1f;

        [SerializeField]
        private float additionalRadiusSize = 3f;

        public float MagnetSpeed => magnetSpeed;
        
        public float RadiusRatio => radiusRatio;
        
        public float AdditionalRadiusSize => additionalRadiusSize;
        
        public override BaseEffect GetEffect(ValdaliaPlayer player)
        {
            // No setter is passed here, unlike the other effects; the radius ratio and extra
            // radius go to the effect itself.
            return new MagnetEffect<bool>(null, true, false,  Duration, Type, Level, RadiusRatio, AdditionalRadiusSize);
        }
    }
}
