/*
 * Stores one idle flag, set by SetIdle and read through IsInIdle.
 */
namespace Valdalia
{
    public class IdleSystemServer : IIdleSystemServer
    {
        public bool IsInIdle { get; private set; }

        public void SetIdle(bool isInIdle)
        {
            IsInIdle = isInIdle;
        }
    }
}
