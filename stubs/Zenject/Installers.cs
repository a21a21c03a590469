// Replaces Zenject: installers, the components and assets whose InstallBindings fill a container.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container;

        public abstract void InstallBindings();
    }

    /// <summary>
    /// Empty body: Zenject's generic installer adds static InstallFromResource helpers, which this
    /// stub lacks.
    /// </summary>
    public abstract class MonoInstaller<TDerived> : MonoInstaller
    {
    }

    public abstract class ScriptableObjectInstaller : ScriptableObject
    {
        [Inject]
        protected DiContainer Container;

        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller
    {
    }
}
