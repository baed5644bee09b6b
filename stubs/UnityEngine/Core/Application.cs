// Stand-in for UnityEngine.Application (Unity engine): data paths (persistentDataPath settable by the host).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
    }
}
