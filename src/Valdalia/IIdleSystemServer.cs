/*
 * Exposes whether the system is idle and lets callers switch that flag.
 */
namespace Valdalia
{
    public interface IIdleSystemServer
    {
        bool IsInIdle { get; }

        void SetIdle(bool isInIdle);
    }
}
