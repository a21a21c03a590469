/*
 * Holds one shared static value, VisualGrowFactor.
 */
namespace Valdalia
{
    public static class PlayerConstants
    {
        public static readonly float VisualGrowFactor = 1.5f;
    }
}
