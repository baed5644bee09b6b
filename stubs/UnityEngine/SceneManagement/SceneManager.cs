// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): loads a scene at the end of the frame (see Engine).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Tracks only the active scene's name and hands loading to Engine; unlike Unity, sceneLoaded
    /// always reports LoadSceneMode.Single, since nothing loads additively.
    /// </summary>
    public static class SceneManager
    {
        private static string _active = "";

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene()
        {
            return new Scene(_active);
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        internal static void SetActive(string name)
        {
            _active = name;
        }

        internal static void RaiseLoaded(Scene scene)
        {
            try
            {
                sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void RaiseUnloaded(Scene scene)
        {
            sceneUnloaded?.Invoke(scene);
        }

        internal static void Reset()
        {
            _active = "";
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
