/*
 * Inspector asset with one reconnect delay that defaults to 10. NaughtyAttributes' MinValue stops
 * the inspector value from going below 0.
 */
using NaughtyAttributes;
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "NetworkConnectionSettings", menuName = "Settings/Networking/NetworkConnectionSettings")]
    public class NetworkConnectionSettings : ScriptableObject
    {
        public float TimeAfterForbidenToReconnect => timeAfterForbidenToReconnect;

        [SerializeField]
        [Header("Connection Time Settings")]
        [MinValue(0f)]
        private float timeAfterForbidenToReconnect = 10f;
    }
}
