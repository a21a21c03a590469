/*
 * Spawnable object that takes its data and can be removed.
 */
namespace Valdalia
{
    public interface ISpawnableObject
    {
        void SetData(ISpawnableObjectData spawnableObjectData);

        void Remove();
    }
}
