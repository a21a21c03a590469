/*
 * Root data asset: a localization key that becomes Name on every read through the localization
 * database, plus a hidden serialized id that only SetId assigns.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia
{
    public abstract class BaseObjectData : ScriptableObject, IObjectData
    {
        [Header("BaseObjectData")]
        [SerializeField]
        protected string objectNameKey;

        [HideInInspector, SerializeField] private int id;
        public string Name => LocalizationDataBase.Instance.GetValueByKey(objectNameKey);
        public int Id => id;

        public void SetId(int id)
        {
            this.id = id;
        }
    }
}
