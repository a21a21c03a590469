/*
 * Marker interface with no members.
 */
namespace Valdalia
{
    public interface IActionObject
    {
    }
}
