/*
 * Adds mass damage parameters, a fixed offset and a percentage, and the piece body data to the
 * base action signal; sender, target and callback go to the base constructor.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    public class BeatOutMassActionSignal : BaseActionSignal
    {
        public float OffsetMassDamage { get; }
        public float PercentMassDamage { get; }
        public PlayerPieceBodyData PieceData { get; }
        
        public BeatOutMassActionSignal(
            GameObject sender, 
            GameObject target, 
            Action callback, 
            float offsetMassDamage, 
            float percentMassDamage,
            PlayerPieceBodyData pieceData) : base(sender, target, callback)
        {
            OffsetMassDamage = offsetMassDamage;
            PercentMassDamage = percentMassDamage;
            PieceData = pieceData;
        }
    }
}
