/*
 * Action asset that fires a ShockWaveActionSignal with sender, target, success callback, a push
 * force and an effective radius. Both numbers default to 10 for new assets and are tuned in the
 * inspector.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "ShockWaveActionData", menuName = "Objects/Action/ShockWaveActionData")]
    public class ShockWaveActionData : ActionData
    {
        [Header("ShockWaveActionData")]
        [SerializeField] private float pushForce = 10;
        
        [SerializeField] private float effectiveRadius = 10;
        public override void Apply(ValdaliaPlayer player, GameObject sender, GameObject target, Action successCallback = null,
            Action onCompleteCallback = null)
        {
            SignalBusGarage.SignalBus.Fire(new ShockWaveActionSignal(sender, target, successCallback, pushForce, effectiveRadius));
        }
    }
}
