/*
 * Four physics modes for a player body; ServerBody is the zero default.
 */
namespace Valdalia
{
    public enum PlayerBodyPhysicType
    {
        ServerBody,
        ClientBody,
        LocalBody,
        DisabledBody
    }
}
