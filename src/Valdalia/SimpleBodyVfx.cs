/*
 * Plays and stops a body effect by toggling its GameObject, ignoring the creation time, locality
 * and instant-stop arguments.
 */
using UnityEngine;

namespace Valdalia
{
    public class SimpleBodyVfx : BodyVFX
    {
        public override void Play(float creationTime, bool isLocal)
        {
            gameObject.SetActive(true);
        }

        public override void Stop(bool isInstant)
        {
            gameObject.SetActive(false);
        }
    }
}
