/*
 * Carries a single callback action, set in the constructor and read-only afterwards.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Valdalia
{
    public class MetaServerBadResponseSignal
    {
        public Action Callback { get; }

        public MetaServerBadResponseSignal(Action callback)
        {
            Callback = callback;
        }
    }
}
