/*
 * Plays networked sound effects on clients when an entity's play-audio event arrives. The key is
 * cast to the SFX enum and played at the owner's transform.
 */
using Bolt;
namespace Valdalia
{
    public class PlayerBodyCallbacks : EntityEventListener
    {
        public override void OnEvent(OnPlayAudioEvent evnt)
        {
            if (BoltNetwork.IsClient)
            {
                base.OnEvent(evnt);
                SoundManager.Instance.Play((SoundType.SFX)evnt.SfxKey, evnt.Owner.transform);
            }
        }
     }
}
