/*
 * Inspector asset exposing two strings, a match connection version and a match name. Both start as
 * string.Empty and are returned exactly as stored.
 */
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "NetworkMatchSettings", menuName = "Settings/Networking/NetworkMatchSettings")]
    public class NetworkMatchSettings : ScriptableObject
    {
        public string MatchConnectionVersion => matchConnectionVersion;
        public string MatchName => matchName;

        [SerializeField]
        [Header("Main Settings")]
        private string matchConnectionVersion = string.Empty;

        [SerializeField]
        [Header("Additional Settings")]
        private string matchName = string.Empty;
    }
}
