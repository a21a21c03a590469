/*
 * Settings asset for drop animation: a flag saying whether the vertical position is animated, and
 * the curve used for it.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "DropAnimationSettings", menuName = "Settings/Drop/DropAnimationSettings")]
    public class DropAnimationSettings : ScriptableObject
    {
        [SerializeField]
        [Header("Position settings")]
        private bool isNeedYPositionAnimation;
        
        [SerializeField]
        private AnimationCurve yPositionAnimationCurve;
        
        public bool IsNeedYPositionAnimation => isNeedYPositionAnimation;
        
        public AnimationCurve YPositionAnimationCurve => yPositionAnimationCurve;
    }
}
