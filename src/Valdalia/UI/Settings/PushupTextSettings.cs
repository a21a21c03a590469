/*
 * Asset with localization keys for short in-game notifications: picking up an item, the zone
 * moving, the final stage and a new leader. Each property looks its key up in LocalizationDataBase
 * on every read.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.UI.Settings
{
    [CreateAssetMenu(fileName = "PushupTextSettings", menuName = "Settings/UI/PushupTextSettings")]
    public class PushupTextSettings: ScriptableObject
    {
        /// <summary>
        /// The defaults serve as keys. The item and leader texts begin with a space, so whatever is
        /// looked up for them is shown as stored, space included.
        /// </summary>
        [SerializeField] [Header("Text")] private string pickItem = " picked up";
        [SerializeField] private string movingZone = "Zone started to move now!";
        [SerializeField] private string finalZone = "Final stage begins now!";
        [SerializeField] private string leaderTop = " took the lead!";

        public string PickItem =>
            LocalizationDataBase.Instance.GetValueByKey(pickItem);

        public string MovingZone =>
            LocalizationDataBase.Instance.GetValueByKey(movingZone);

        public string FinalZone =>
            LocalizationDataBase.Instance.GetValueByKey(finalZone);

        public string LeaderTop =>
            LocalizationDataBase.Instance.GetValueByKey(leaderTop);
    }
}
