/*
 * Bush body: an IBody with nothing added.
 */
namespace Valdalia
{
    public interface IBushBody : IBody
    {
    }
}
