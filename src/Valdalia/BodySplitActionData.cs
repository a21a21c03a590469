/*
 * Action asset that plays a split-impact sound on the target when it is a player body, then fires
 * a SplitActionSignal with the piece count and a push force of 35 by default.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "BodySplitAction", menuName = "Objects/Action/BodySplitAction")]
    public class BodySplitActionData : ActionData
    {
        [Header("BodySplitActionData")]
        [SerializeField] private int pieceCount;
        [SerializeField] private float pushForce = 35;
        public override void Apply(ValdaliaPlayer player, GameObject sender, GameObject target, Action successCallback = null,
            Action onCompleteCallback = null)
        {
            var targetPlayer = PlayerBodyUtility.GetPlayerBody(target);
            if(targetPlayer != null)
                targetPlayer.SendAudioEvent(SoundType.SFX.SplitTrapImpact);
            // The signal is fired even when target is not a player body.
            SignalBusGarage.SignalBus.Fire(new SplitActionSignal(sender, target, successCallback, pieceCount, pushForce));
        }
    }
}
