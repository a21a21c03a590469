/*
 * Inspector-editable asset exposing two min/max pairs. One is a starting player count, with
 * defaults of 0 and 10. The other is a time for updating the player count, with defaults of 2 and
 * 6. The getters return the stored values unchanged.
 */
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "ImitationPlayersConnectionSettings", menuName = "Settings/BR/ImitationPlayersConnectionSettings")]
    public class BRImitationPlayersConnectionSettings : ScriptableObject
    {
        [SerializeField] 
        private int minStartPlayersCount;
        [SerializeField]
        private int maxStartPlayersCount = 10;

        [SerializeField]
        private float minTimeUpdatePlayersCount = 2f;
        [SerializeField]
        private float maxTimeUpdatePlayersCount = 6f;

        public int MinStartPlayersCount => minStartPlayersCount;
        public int MaxStartPlayersCount => maxStartPlayersCount;

        public float MinTimeUpdatePlayersCount => minTimeUpdatePlayersCount;
        public float MaxTimeUpdatePlayersCount => maxTimeUpdatePlayersCount;
    }
}
