/*
 * Pairs a drop with a time value. The drop is fixed at construction, while Time can be changed
 * later.
 */
namespace Valdalia
{
    public class DropToOpen
    {
        public IDropObject Drop { get; private set; }
        public float Time { get; set; }


        public DropToOpen(IDropObject drop, float time)
        {
            Drop = drop;
            Time = time;
        }
    }
}
