// Stand-in for UnityEngine.Material (Unity engine): holds texture offsets by property name.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only named texture offsets, with no shader, colours or other properties.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return _offsets.TryGetValue(name, out Vector2 value) ? value : Vector2.zero;
        }
    }
}
