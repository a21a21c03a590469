// Stand-in for the Unity engine: SceneManager; the start builds its one scene itself, so no scene load happens and sceneLoaded never fires.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
    }

    public struct Scene
    {
    }

    public enum LoadSceneMode
    {
    }
}
