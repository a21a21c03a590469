/*
 * Empty marker interface that declares no members.
 */
namespace Valdalia
{
    public interface INetworkCallbacks
    {
    }
}
