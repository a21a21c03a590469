/*
 * An action signal that carries a shock wave's push force and effective radius, in addition to the
 * sender, target and callback held by BaseActionSignal.
 */
using System;
using UnityEngine;

public class ShockWaveActionSignal : BaseActionSignal {
    public float           PushForce       { get; }
    public float           EffectiveRadius { get; }
    public ShockWaveActionSignal(GameObject sender, GameObject target, Action callback, float pushForce, float effectiveRadius)
            : base(sender, target, callback) {
        PushForce       = pushForce;
        EffectiveRadius = effectiveRadius;
    }
}
