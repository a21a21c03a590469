/*
 * Action asset with no tuning of its own: applying it just fires a MergeActionSignal with sender,
 * target and success callback, for a signal handler to carry out.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "MergeActionData", menuName = "Objects/Action/MergeActionData")]
    public class MergeActionData : ActionData
    {
        public override void Apply(ValdaliaPlayer player, GameObject sender, GameObject target, Action successCallback = null,
            Action onCompleteCallback = null)
        {
            SignalBusGarage.SignalBus.Fire(new MergeActionSignal(sender, target, successCallback));
        }
    }
}
