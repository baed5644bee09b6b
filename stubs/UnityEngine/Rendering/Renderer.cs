// Stand-in for UnityEngine.Renderer (Unity engine): holds its materials; material gives this renderer's own copy.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [NonSerialized] private Material _material;
        public Material sharedMaterial;

        public Material material
        {
            get { return _material ??= sharedMaterial is null ? new Material() : new Material(sharedMaterial); }
            set { _material = sharedMaterial = value; }
        }
    }
}
