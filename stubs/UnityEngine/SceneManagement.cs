// Stand-in for the Unity engine, not the engine: scenes are builders registered by name, run at
// the end of the frame that asks for them.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string activeScene = "";
        private static string pendingScene;
        private static AsyncOperation pendingLoad;

        /// <summary>
        /// Stand-in only: the builder creates the scene's objects and sets their fields.
        /// </summary>
        public static void Register(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }

            pendingScene = sceneName;
            pendingLoad = new AsyncOperation();
            return pendingLoad;
        }

        internal static void EndOfFrame()
        {
            if (pendingScene == null)
            {
                return;
            }

            var load = pendingLoad;
            activeScene = pendingScene;
            pendingScene = null;
            Engine.Load(builders[activeScene]);
            load.isDone = true;
        }
    }
}
