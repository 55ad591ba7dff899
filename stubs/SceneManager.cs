// Stand-in for the Unity engine: scenes of the build list, loaded at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int? pending;
        static Scene active = new Scene { buildIndex = -1 };

        /// <summary>Raised after a load; the host answers it by building the scene's objects.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>The name matches case-insensitively; an unknown one logs an error and loads nothing.</summary>
        public static void LoadScene(string sceneName)
        {
            int index = Engine.BuildScenes.FindIndex(name => string.Equals(name, sceneName, System.StringComparison.OrdinalIgnoreCase));
            if (index < 0) Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
            else pending = index;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        internal static void Activate(int index)
        {
            active = new Scene { name = Engine.BuildScenes[index], buildIndex = index };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
