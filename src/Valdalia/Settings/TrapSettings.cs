/*
 * Inspector asset pairing a friendly sprite and an enemy sprite for each of two trap kinds, split
 * and slow. The four getters return the assigned sprites unchanged.
 */
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "TrapSettings", menuName = "Settings/Trap/TrapSettings")]
    public class TrapSettings : ScriptableObject
    {
        [Header("Split Trap")]
        [SerializeField]
        private Sprite splitTrapFriendlySprite;
        [SerializeField]
        private Sprite splitTrapEnemySprite;

        [Header("Slow Trap")]
        [SerializeField]
        private Sprite slowTrapFriendlySprite;
        [SerializeField]
        private Sprite slowTrapEnemySprite;

        public Sprite SplitTrapFriendlySprite => splitTrapFriendlySprite;
        public Sprite SplitTrapEnemySprite => splitTrapEnemySprite;
        public Sprite SlowTrapFriendlySprite => slowTrapFriendlySprite;
        public Sprite SlowTrapEnemySprite => slowTrapEnemySprite;
    }
}
