// Stand-in for UnityEngine.SceneManagement.Scene and LoadSceneMode (Unity engine): a scene by name.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        /// <summary>
        /// The live root objects of the active scene (objects kept by DontDestroyOnLoad are in no scene of their own here).
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            string active = SceneManager.GetActiveScene().name;
            return name == active ? Engine.LiveObjects().Where(go => go.transform.parent is null && !go.KeepOnLoad).ToArray() : new GameObject[0];
        }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }
}
