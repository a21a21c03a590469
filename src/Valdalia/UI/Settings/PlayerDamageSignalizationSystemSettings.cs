/*
 * Asset that exposes one HUD damage sprite and two animation curves, one for single hits and one
 * for continuous damage. The properties only pass the assigned values through, with no
 * localization.
 */
using UnityEngine;

namespace Valdalia.UI.Settings
{
    [CreateAssetMenu(fileName = "PlayerDamageSignalizationSystemSettings", menuName = "Settings/UI/PlayerDamageSignalizationSystemSettings")]
    public class PlayerDamageSignalizationSystemSettings: ScriptableObject
    {
        [SerializeField][Header("Sprites")] private Sprite hudDamageSprite = null;        
        /// <summary>
        /// Both curves are null unless assigned in the asset, and the properties return them as
        /// they are.
        /// </summary>
        [SerializeField][Header("Curves")] private AnimationCurve singleDamageAnimationCurve = null;
        [SerializeField] private AnimationCurve continuousDamageAnimationCurve = null;

        public Sprite HudDamageSprite => hudDamageSprite;
        public AnimationCurve SingleDamageAnimationCurve => singleDamageAnimationCurve;
        public AnimationCurve ContinuousDamageAnimationCurve => continuousDamageAnimationCurve;
    }
}
