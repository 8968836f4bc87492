// Stand-in for Unity's scene loading: the host registers how each scene is built.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Unloads every object not kept by DontDestroyOnLoad, builds the scene, then raises sceneLoaded.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            }
            foreach (GameObject root in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToArray())
            {
                root.DestroyNow();
            }
            builders[sceneName]();
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        }
    }
}
