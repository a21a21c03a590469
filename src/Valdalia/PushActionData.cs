/*
 * Action asset that, when applied, fires a PushActionSignal carrying sender, target, success
 * callback and an inspector-set force; its tooltip describes the force as an impulse added to the
 * body.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "PushActionData", menuName = "Objects/Action/PushActionData")]
    public class PushActionData : ActionData
    {
        [Tooltip("The Force Impulse will be added to body")][Header("PushActionData")]
        [SerializeField] private float force;

        public override void Apply(ValdaliaPlayer player, GameObject sender, GameObject target, Action successCallback = null,
            Action onCompleteCallback = null)
        {
            SignalBusGarage.SignalBus.Fire(new PushActionSignal(sender, target, successCallback, force));
        }
    }
}
