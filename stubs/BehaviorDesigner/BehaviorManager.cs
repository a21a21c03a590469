// Stand-in for Behavior Designer (behaviour trees): BehaviorManager, which sets how often the trees tick.
namespace BehaviorDesigner.Runtime
{
    public class BehaviorManager
    {
        public static readonly BehaviorManager instance = new BehaviorManager();

        public float UpdateIntervalSeconds { get; } = 0.1f;
    }
}
