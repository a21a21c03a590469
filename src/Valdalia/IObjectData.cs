/*
 * Contract for data objects identified by a single integer Id.
 */
namespace Valdalia
{
    public interface IObjectData
    {
        int Id { get; }
    }
}
