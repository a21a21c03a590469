/*
 * Contract whose single Initialize call sets up handling of health requests.
 */
namespace Valdalia.Deployment
{
    public interface IHealthRequestHandler
    {
        void Initialize();
    }
}
