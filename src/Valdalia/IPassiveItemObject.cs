/*
 * Passive item contract: exposes its AbilityData and can be removed.
 */
namespace Valdalia
{
    public interface IPassiveItemObject
    {
        AbilityData AbilityData { get; }

        void Remove();
    }
}
