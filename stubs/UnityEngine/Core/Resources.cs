// Stand-in for UnityEngine.Resources (Unity engine): loads assets from every folder named Resources under Application.dataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine.Audio;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] _textExtensions = { ".txt", ".csv", ".bytes" };
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static string[] _roots;

        private static string[] Roots => _roots ??= Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories);

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = Path.GetFileName(path);
            foreach (string root in Roots)
            {
                string folder = Path.GetDirectoryName(Path.Combine(root, path));
                if (Directory.Exists(folder))
                {
                    foreach (string file in Directory.GetFiles(folder).Where(f => Path.GetFileNameWithoutExtension(f) == name).Order(StringComparer.Ordinal))
                    {
                        Object asset = LoadFile(file, systemTypeInstance);
                        if (asset is not null)
                        {
                            return asset;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Every asset of the type in the folder and its subfolders.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            foreach (string root in Roots)
            {
                string folder = Path.Combine(root, path);
                if (Directory.Exists(folder))
                {
                    foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Order(StringComparer.Ordinal))
                    {
                        if (LoadFile(file, typeof(T)) is T asset)
                        {
                            found.Add(asset);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        internal static void Reset()
        {
            _cache.Clear();
            _roots = null;
        }

        private static Object LoadFile(string file, Type type)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            Type kind = KindOf(extension, type);
            if (kind is null)
            {
                return null;
            }
            // The key holds the requested kind, so one .asset file loaded as two different
            // ScriptableObject types becomes two separate instances. In Unity each asset file has
            // one fixed type.
            string key = file + "|" + kind.FullName;
            if (!_cache.TryGetValue(key, out Object asset))
            {
                asset = Create(file, extension, kind, created => _cache[key] = created);
                _cache[key] = asset;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            return asset is GameObject go ? go.GetComponent(type) : null;
        }

        private static Type KindOf(string extension, Type type)
        {
            switch (extension)
            {
                case ".meta":
                    return null;
                case ".prefab":
                    return type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : null;
                case ".asset":
                    return typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract ? type : null;
            }
            Type kind = extension == ".mixer" ? typeof(AudioMixer) : extension == ".mat" ? typeof(Material) : _textExtensions.Contains(extension) ? typeof(TextAsset) : null;
            if (kind is null)
            {
                return type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(AudioClip) ? type : null;
            }
            return type.IsAssignableFrom(kind) ? kind : null;
        }

        private static Object Create(string file, string extension, Type kind, Action<Object> cache)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (kind == typeof(GameObject))
            {
                return PrefabLoader.Load(JsonNode.Parse(File.ReadAllText(file)).AsObject(), name, cache);
            }
            if (kind == typeof(TextAsset))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (kind == typeof(AudioMixer))
            {
                AudioMixer mixer = new AudioMixer { name = name };
                foreach (KeyValuePair<string, JsonNode> entry in JsonNode.Parse(File.ReadAllText(file)).AsObject())
                {
                    mixer.Exposed[entry.Key] = entry.Value.GetValue<float>();
                }
                return mixer;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(kind))
            {
                ScriptableObject asset = ScriptableObject.CreateInstance(kind);
                asset.name = name;
                cache(asset);
                string text = File.ReadAllText(file);
                // .asset files are read as JSON of the fields, not Unity's YAML. An empty file
                // leaves every field at its initializer.
                if (text.Trim().Length > 0)
                {
                    Serializer.Read(JsonNode.Parse(text).AsObject(), asset, PrefabLoader.ResourceReference);
                }
                return asset;
            }
            // Sprites, textures and audio clips come out as blank objects carrying only the file's
            // name, and the file's data is never read. Unity loads the image or sound.
            Object art = (Object)Activator.CreateInstance(kind, true);
            art.name = name;
            return art;
        }
    }
}
