/*
 * Empty interface in the MRGServices namespace that declares no members.
 */
namespace Valdalia.MRGServices
{
    public interface IMRGSManager
    {
    }
}
