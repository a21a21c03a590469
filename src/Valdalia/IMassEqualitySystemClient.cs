/*
 * Contract that accepts player bodies one at a time through AddBody.
 */
namespace Valdalia
{
    public interface IMassEqualitySystemClient
    {
        void AddBody(IPlayerBody playerBody);
    }
}
