/*
 * Modes for choosing a direction: none, wander, or from danger points, safe points or both.
 */
namespace Valdalia.NPC.Core
{
    public enum ChooseDirectionTypeMode
    {
        None,
        Wander,
        BothDangerAndSafe,
        OnlyDangerPoints,
        OnlySafePoints
    }
}
