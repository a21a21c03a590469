/*
 * Asset with one localization key, looked up on every read of ReconectionLabel.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.UI.Settings
{
    [CreateAssetMenu(fileName = "LoadingScreenViewSettings", menuName = "Settings/UI/LoadingScreenViewSettings")]
    public class LoadingScreenViewSettings : ScriptableObject
    {
        [SerializeField] [Header("Texts")] private string reconectionKey;

        public string ReconectionLabel => LocalizationDataBase.Instance.GetValueByKey(reconectionKey);
    }
}
