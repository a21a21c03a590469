/*
 * Bundles a target player, a target game object, effect data and two callbacks, one run on success
 * and one when the effect completes; each value is fixed by the constructor.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    public class ApplyEffectSignalBase
    {
        public ValdaliaPlayer TargetPlayer { get; }
        public GameObject TargetObject { get; }
        public BaseEffectData BaseEffectData { get; }
        public Action OnSuccessCallback { get; }
        public Action OnCompleteEffectCallback { get; }

        /// <summary>
        /// Arguments are stored as given with no checks, so either callback may be null.
        /// </summary>
        public ApplyEffectSignalBase(ValdaliaPlayer targetPlayer, GameObject targetObject, BaseEffectData baseEffectData, 
            Action onSuccessCallback, Action onCompleteEffectCallback)
        {
            TargetPlayer = targetPlayer;
            TargetObject = targetObject;
            BaseEffectData = baseEffectData;
            OnSuccessCallback = onSuccessCallback;
            OnCompleteEffectCallback = onCompleteEffectCallback;
        }
    }
}
