// Stand-in for UnityEngine.LayerMask (Unity engine): layer bits by name (Unity's built-in layers).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Only these built-in layer names map to bits here, whereas Unity also maps layers defined
        /// in the project.
        /// </summary>
        private static readonly string[] _layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int index = Array.IndexOf(_layers, name);
                if (index >= 0 && name != "")
                {
                    mask |= 1 << index;
                }
            }
            return mask;
        }
    }
}
