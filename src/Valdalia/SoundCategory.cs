/*
 * Sound groups: music, UI and effects.
 */
namespace Valdalia
{
    public enum SoundCategory
    {
        Music,
        UI,
        SFX
    }
}
