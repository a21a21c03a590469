/*
 * Carries an action request from one game object to another. Each signal names a sender, a target
 * and a callback, and the push variants add a force value. Sender and Target are fixed once
 * constructed.
 */
using UnityEngine;
using System;

public class BaseActionSignal
{
    public GameObject Sender { get; private set; }
    public GameObject Target { get; private set; }
    /// <summary>
    /// Unlike Sender and Target, this is a public writable field, and the constructor stores
    /// whatever it is given, including null.
    /// </summary>
    public Action callback;

    public BaseActionSignal(GameObject sender, GameObject target, Action callback)
    {
        Sender = sender;
        Target = target;
        this.callback = callback;
    }
}

public class MergeActionSignal : BaseActionSignal
{
    public MergeActionSignal(GameObject sender, GameObject target, Action callback): base(sender, target, callback)
    {
        
    }
}

public class PushActionSignal : BaseActionSignal
{
    public float Force { get; private set; }

    public PushActionSignal(GameObject sender, GameObject target, Action callback, float force) : base(sender, target, callback)
    {
        Force = force;
    }
}

public class PushDirectionActionSignal : BaseActionSignal
{
    /// <summary>
    /// This holds only a default strength, and the signal carries no direction of its own.
    /// </summary>
    public float DefaultForce { get; private set; }

    public PushDirectionActionSignal(GameObject sender, GameObject target, Action callback, float defaultForce) : base(sender, target, callback)
    {
        DefaultForce = defaultForce;
    }
}
