/*
 * Settings asset, created from the Settings menu, that holds the bullet effect data a player
 * starts with. PlayerBulletHandlerServer.Setup reads DefaultBulletData from it.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "BulletsSettings", menuName = "Settings/BulletsSettings")]
    public class BulletsSettings : ScriptableObject
    {
        [Header("Base settings")]
        [FormerlySerializedAs("defaultBulletBaseData")]
        [SerializeField]
        private BulletEffectData defaultBulletData;


        public BulletEffectData DefaultBulletData => defaultBulletData;
    }
}
