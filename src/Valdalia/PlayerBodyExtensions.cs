/*
 * Sends a Bolt audio event for a player body so the sound effect plays for that body's entity.
 */
namespace Valdalia
{
    public static class PlayerBodyExtensions
    {
        
        public static void SendAudioEvent(this IPlayerBody playerBody, SoundType.SFX sfx)
        {
            BoltEntity entity = playerBody.Entity;
            var ev = OnPlayAudioEvent.Create(entity);
            // The enum is sent as its int value, so sender and receiver must share the same
            // SoundType.SFX ordering.
            ev.SfxKey = (int) sfx;
            ev.Owner  = entity;
            ev.Send();
        }
    }
}
