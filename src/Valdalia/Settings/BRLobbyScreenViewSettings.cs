/*
 * Inspector asset for the lobby screen view, holding one timer value (default 5) and three text
 * fields.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "BRLobbyScreenViewSettings", menuName = "Settings/UI/BRLobbyScreenViewSettings")]
    public class BRLobbyScreenViewSettings : ScriptableObject
    {
        [SerializeField]
        [Header("Timers")]
        private float timeBeforeStartSoundSignal = 5f;
        
        /// <summary>
        /// These fields hold localization keys, not display text. Each getter resolves its key
        /// through LocalizationDataBase.Instance on every read, so the result follows the current
        /// localization data.
        /// </summary>
        [Header("Texts")]
        [SerializeField]
        private string headerWaitingText;
        [SerializeField]
        private string headerCounterText;
        [SerializeField]
        private string playersReadyText;

        public string HeaderWaitingText => LocalizationDataBase.Instance.GetValueByKey(headerWaitingText);

        public string HeaderCounterText => LocalizationDataBase.Instance.GetValueByKey(headerCounterText);

        public string PlayersReadyText => LocalizationDataBase.Instance.GetValueByKey(playersReadyText);

        public float TimeBeforeStartSoundSignal => timeBeforeStartSoundSignal;
    }
}
