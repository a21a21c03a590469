/*
 * Tracks a player's attached bodies and a shared trigger-ignore flag, which starts true. Every
 * body attached later receives the current flag, and SetTriggersIgnore(bool) applies a new flag to
 * all tracked bodies. Detached bodies leave the set with their flag unchanged.
 */
using System.Collections.Generic;

namespace Valdalia
{
    public class PlayerBodyCollisionSwitcher
    {
        private bool isTriggerIgnore = true;

        private readonly HashSet<IPlayerBody> bodies = new HashSet<IPlayerBody>();
        
        public void AddBody(BodyAttachedSignal bodyAttachedSignal)
        {
            bodies.Add(bodyAttachedSignal.PlayerBody);
            SetTriggersIgnore(bodyAttachedSignal.PlayerBody, isTriggerIgnore);
        }

        public void RemoveBody(BodyDetachedSignal bodyDetachedSignal)
        {
            bodies.Remove(bodyDetachedSignal.PlayerBody);
        }

        public void SetTriggersIgnore(bool isIgnore)
        {
            isTriggerIgnore = isIgnore;
            foreach (var body in bodies)
            {
                SetTriggersIgnore(body, isIgnore);
            }
        }

        private void SetTriggersIgnore(IPlayerBody body, bool isIgnore)
        {
            body.PhysicalBody.SetTriggersIgnore(isIgnore);
        }
    }
}
