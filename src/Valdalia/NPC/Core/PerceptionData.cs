/*
 * Pairs a collider array, allocated once at the given size, with a settable count of how many of
 * its entries are in use.
 */
using UnityEngine;

namespace Valdalia.NPC.Core
{
    public class PerceptionData
    {
        private const string Tag = nameof(PerceptionData);
        
        public Collider2D[] Collider2Ds { get; }

        public int OverlapCount { get; set; }

        public PerceptionData(int cachedColliderSize)
        {
            Collider2Ds = new Collider2D[cachedColliderSize];
        }
    }
}
