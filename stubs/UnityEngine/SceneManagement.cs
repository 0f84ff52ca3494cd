// Stand-in for UnityEngine.SceneManagement: scenes are engine assets and are not written here, so a loaded
// scene has no objects; a single load destroys every object that DontDestroyOnLoad did not keep.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string sActive = "";
        static readonly List<string> sLoaded = new List<string>();

        /// <summary>The additively loaded scenes, in order.</summary>
        public static IReadOnlyList<string> loadedScenes => sLoaded;

        public static Scene GetActiveScene() => new Scene { name = sActive };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Debug.Log("LoadScene: " + sceneName + " (" + mode + ")");
            if (mode == LoadSceneMode.Additive)
            {
                sLoaded.Add(sceneName);
                return;
            }
            EngineHost.UnloadScene();
            sLoaded.Clear();
            sActive = sceneName;
        }

        internal static void Reset()
        {
            sActive = "";
            sLoaded.Clear();
        }
    }
}
