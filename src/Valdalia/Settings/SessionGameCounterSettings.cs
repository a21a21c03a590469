/*
 * Inspector asset with one count, numberOfGamesAfterShutdown, which defaults to 25 and is returned
 * as stored.
 */
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "SessionGameCounterSettings", menuName = "Settings/SessionGameCounterSettings")]
    public class SessionGameCounterSettings : ScriptableObject
    {
        [Header("Base settings")]
        [SerializeField]
        private int numberOfGamesAfterShutdown = 25;

        public int NumberOfGamesAfterShutdown => numberOfGamesAfterShutdown;
    }
}
