// Replaces Zenject: the scene's composition root, which installs the container and drives the bound lifecycle objects from the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// The start creates its GameObject inactive, adds this component, fills the two installer lists (and may bind
    /// scene objects into <see cref="Container"/>), then activates it: Awake runs the installers (scriptable-object
    /// ones first), injects the scene's MonoBehaviours, creates the NonLazy bindings and gathers the ITickable,
    /// IFixedTickable and IDisposable bindings, which it then calls from Update, FixedUpdate and OnDestroy.
    /// </summary>
    public class SceneContext : MonoBehaviour
    {
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();
        public List<MonoInstaller> MonoInstallers = new List<MonoInstaller>();

        public DiContainer Container { get; } = new DiContainer();

        List<ITickable> tickables = new List<ITickable>();
        List<IFixedTickable> fixedTickables = new List<IFixedTickable>();
        List<IDisposable> disposables = new List<IDisposable>();

        void Awake()
        {
            foreach (var installer in ScriptableObjectInstallers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var installer in MonoInstallers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var behaviour in Lifecycle.Scripts.Where(b => DiContainer.HasInjectMembers(b.GetType())).ToList())
                Container.Inject(behaviour);
            Container.ResolveNonLazy();
            tickables = Container.Resolve<List<ITickable>>();
            fixedTickables = Container.Resolve<List<IFixedTickable>>();
            disposables = Container.Resolve<List<IDisposable>>();
        }

        void Update() => tickables.ForEach(t => t.Tick());

        void FixedUpdate() => fixedTickables.ForEach(t => t.FixedTick());

        void OnDestroy() => disposables.ForEach(d => d.Dispose());
    }
}
