/*
 * Asset with one localization key, looked up in LocalizationDataBase on every read of
 * SecStaticText.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.UI.Settings
{
    [CreateAssetMenu(fileName = "ItemMarkerSettings", menuName = "Settings/UI/ItemMarkerSettings")]
    public class ItemMarkerSettings: ScriptableObject
    {
        [SerializeField] [Header("Text")] private string secStaticText;

        public string SecStaticText => 
            LocalizationDataBase.Instance.GetValueByKey(secStaticText);
    }
}
