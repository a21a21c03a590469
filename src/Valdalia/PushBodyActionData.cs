/*
 * Action asset that fires a PushDirectionActionSignal with sender, target, success callback and a
 * push force. The force starts at 10 for new assets and can be changed in the inspector.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "PushBodyActionData", menuName = "Objects/Action/PushBodyActionData")]
    public class PushBodyActionData : ActionData
    {
        [Header("PushBodyActionData")]
        [SerializeField] private float defaultPushForce = 10;

        public override void Apply(ValdaliaPlayer player, GameObject sender, GameObject target, Action successCallback = null, Action onCompleteCallback = null)
        {
            SignalBusGarage.SignalBus.Fire(new PushDirectionActionSignal(sender, target, successCallback, defaultPushForce));
        }
    }
}
