/*
 * An action signal that carries a piece count and a push force for a split, in addition to
 * BaseActionSignal's sender, target and callback.
 */
using System;
using UnityEngine;

public class SplitActionSignal: BaseActionSignal {
    public int             PieceCount  { get; }
    public float           PushForce   { get;}
    public SplitActionSignal(GameObject sender, GameObject target, Action callback, int pieceCount, float pushForce)
            : base(sender, target, callback) {
        
        PieceCount          = pieceCount;
        PushForce           = pushForce;
    }
}
