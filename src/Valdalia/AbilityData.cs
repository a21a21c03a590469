/*
 * Abstract ability asset: an inspector preview image, a level the inspector range limits to 1 or
 * 2, and an Apply that each subclass implements to act from sender on target.
 */
using System;
using NaughtyAttributes;
using UnityEngine;

namespace Valdalia
{
    public abstract class AbilityData : BaseObjectData
    {
        [Header("AbilityData")]
        [SerializeField] [ShowAssetPreview(50, 50)]
        private Sprite image;

        [SerializeField] [Range(1, 2)]
        protected int level = 1;

        public abstract void Apply(ValdaliaPlayer player, GameObject sender, GameObject target, Action successCallback = null, 
            Action onCompleteCallback = null);

        public Sprite Image => image;
        public int Level => level;
    }
}
