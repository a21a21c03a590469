/*
 * Inspector asset for pushups, holding a prefab, three timing values, a text style and a zone
 * colour, all exposed through read-only getters.
 */
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "PushupSettings", menuName = "Settings/View/PushupSettings")]
    public class PushupSettings : ScriptableObject
    {
        private const string Tag = "PushupSettings";
        
        [Header("Prefab")]
        [SerializeField]
        private GameObject pushupPrefab;
        
        /// <summary>
        /// The defaults are 3 before fading, 1 for a normal fade and 1 for a forced fade. The unit
        /// depends on the code that reads them.
        /// </summary>
        [Header("Time settings")]
        [SerializeField]
        private float lifeTimeBeforeFade = 3.0f;

        [SerializeField]
        private float fadeTime = 1.0f;

        [SerializeField]
        private float forcedFadeTime = 1.0f;
        
        [Header("Text Settings")]
        [SerializeField]
        private TextStyle textStyle;
        
        /// <summary>
        /// zoneColor has no default, so it is transparent black, with all channels 0, until it is
        /// set on the asset.
        /// </summary>
        [SerializeField]
        private Color zoneColor;
        
        public GameObject PushupPrefab => pushupPrefab;

        public float LifeTimeBeforeFade => lifeTimeBeforeFade;

        public float FadeTime => fadeTime;

        public float ForcedFadeTime => forcedFadeTime;
        
        public TextStyle TextStyle => textStyle;

        public Color ZoneColor => zoneColor;
    }
}
