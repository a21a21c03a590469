/*
 * Keeps the scene DiContainer in a static property when InstallBindings runs, so static
 * InjectObject calls can fill injected members of objects the container did not create.
 */
using Zenject;
using UnityEngine;

namespace Valdalia
{
    public class ActionInjectorInstaller : MonoInstaller<ActionInjectorInstaller>
    {
        public static DiContainer SceneContainer { get; private set; }

        public override void InstallBindings()
        {
            SceneContainer = Container;
        }

        public static void InjectObject(ActionData actionObject)
        {
            SceneContainer.Inject(actionObject);
        }

        public static void InjectObject(UnityEngine.Object actionObject)
        {
            SceneContainer.Inject(actionObject);
        }
    }
}
