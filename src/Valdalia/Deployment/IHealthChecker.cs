/*
 * Exposes one flag saying whether the service counts as healthy.
 */
namespace Valdalia.Deployment
{
    public interface IHealthChecker
    {
        bool IsHealthy { get; }
    }
}
