/*
 * Carries a target object, two mass damage values, a fixed offset and a percentage, and piece body
 * data, all set in the constructor and read-only.
 */
using UnityEngine;

namespace Valdalia
{
    public class StartLangolierSignal
    {
        public float OffsetMassDamage { get; }
        public float PercentMassDamage { get; }
        public PlayerPieceBodyData PieceData { get; }
        public GameObject Target { get; }
        
        public StartLangolierSignal(GameObject target, float ofsetMassDamage, float percentMassDamage,
            PlayerPieceBodyData pieceData)
        {
            Target = target;
            OffsetMassDamage = ofsetMassDamage;
            PercentMassDamage = percentMassDamage;
            PieceData = pieceData;
        }
    }
}
