/*
 * Holds one settable direction-choosing mode, with no logic of its own.
 */
namespace Valdalia.NPC.Core
{
    public class ChoosedDirectionType
    {
        public ChooseDirectionTypeMode ChoosedDirectionTypeMode { get; set; }
    }
}
