// Replaces Zenject: the per-frame callbacks a SceneContext drives.
namespace Zenject
{
    public interface ITickable
    {
        void Tick();
    }

    public interface IFixedTickable
    {
        void FixedTick();
    }
}
