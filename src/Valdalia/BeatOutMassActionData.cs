/*
 * Action asset that fires a BeatOutMassActionSignal carrying sender, target, success callback, the
 * two tuned values and a piece body data asset.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "BeatOutMassActionData", menuName = "Objects/Action/BeatOutMassActionData")]
    public class BeatOutMassActionData : ActionData
    {
        [Header("BeatOutMassActionData")] 
        [SerializeField] private float damgeInPercent;
        [SerializeField] private float massLostOffset;
        [SerializeField] private PlayerPieceBodyData pieceBody;

        public override void Apply(ValdaliaPlayer player, GameObject sender, GameObject target, Action successCallback = null,
            Action onCompleteCallback = null)
        {
            // The constructor takes massLostOffset before damgeInPercent, which is the opposite of
            // the field order above.
            SignalBusGarage.SignalBus.Fire(new BeatOutMassActionSignal(sender, target, successCallback, massLostOffset, damgeInPercent, pieceBody));
        }
    }
}
