/*
 * Stores the scene's Zenject container in a static property during InstallBindings, so static code
 * can inject into game objects later.
 */
using UnityEngine;
using Zenject;

public class PrefabInjectorInstaller : MonoInstaller<PrefabInjectorInstaller>
{
    public static DiContainer SceneContainer { get; private set; }

    public override void InstallBindings()
    {
        SceneContainer = Container;
    }

    /// <summary>
    /// This works only after InstallBindings has set SceneContainer.
    /// </summary>
    public static void InjectGameObject(GameObject gameObject)
    {
        SceneContainer.InjectGameObject(gameObject);
    }
}
