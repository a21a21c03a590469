/*
 * Inspector asset for bushes, holding a destroy-after-collision flag, a size with a player-body
 * ratio that defaults to 1.05, and separate sprites for safe and dangerous bushes.
 */
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "BushSettings", menuName = "Settings/Bush/BushSettings")]
    public class BushSettings : ScriptableObject
    {
        [Header("Base Settings")]
        [SerializeField]
        [Tooltip("if true - gameObject will be destroyed after collision action")]
        private bool isDestroyable;
        /// <summary>
        /// size has no initializer, so it reads 0 until it is set on the asset.
        /// </summary>
        [SerializeField]
        [Header("Size")]
        private float size;
        [SerializeField]
        private float sizeDifferentRationForPlayerBody = 1.05f;

        [Header("Sprites")]
        [SerializeField]
        private Sprite safeBushSprite;
        [SerializeField]
        private Sprite dangerBushSprite;

        public float Size => size;
        public float SizeDifferentRationForPlayerBody => sizeDifferentRationForPlayerBody;
        public Sprite SafeBushSprite => safeBushSprite;
        public Sprite DangerBushSprite => dangerBushSprite;
    }
}
