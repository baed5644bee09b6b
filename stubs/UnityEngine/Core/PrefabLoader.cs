// Stand-in for Unity's prefab import (Unity engine): builds a GameObject tree asset from a .prefab JSON file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        /// <summary>
        /// Builds the tree (an asset: in no scene, no Awake), hands it to cache, then sets the components' fields.
        /// </summary>
        internal static GameObject Load(JsonObject json, string name, Action<Object> cache)
        {
            List<KeyValuePair<Component, JsonObject>> pending = new List<KeyValuePair<Component, JsonObject>>();
            GameObject root = Node(json, name, pending);
            cache(root);
            foreach (KeyValuePair<Component, JsonObject> entry in pending)
            {
                JsonObject fields = new JsonObject(entry.Value.Where(f => f.Key != "type").Select(f => KeyValuePair.Create(f.Key, f.Value?.DeepClone())));
                Serializer.Read(fields, entry.Key, (node, type) => Resolve(root, node, type));
            }
            return root;
        }

        /// <summary>
        /// Resolves {"resource": "Path/Below/Resources"} to the loaded asset.
        /// </summary>
        internal static object ResourceReference(JsonNode node, Type type)
        {
            return node is JsonObject reference && reference["resource"] is JsonNode path ? Resources.Load(path.GetValue<string>(), type) : null;
        }

        private static object Resolve(GameObject root, JsonNode node, Type type)
        {
            if (node is not JsonValue value)
            {
                return ResourceReference(node, type);
            }
            string path = value.GetValue<string>();
            // Object references are transform paths below the prefab root, with "" meaning the
            // root itself, where Unity uses file IDs. A path that isn't found gives null and a
            // warning.
            Transform target = path == "" ? root.transform : root.transform.Find(path);
            if (target is null)
            {
                Debug.LogWarning("Prefab " + root.name + " has no object at " + path);
                return null;
            }
            return type == typeof(GameObject) ? target.gameObject : target.GetComponent(type);
        }

        private static GameObject Node(JsonObject json, string name, List<KeyValuePair<Component, JsonObject>> pending)
        {
            GameObject go = new GameObject((string)json["name"] ?? name, false);
            go.tag = (string)json["tag"] ?? go.tag;
            go.SetActiveQuiet((bool?)json["active"] ?? true);
            go.transform.localPosition = Vector(json["position"], 0f);
            go.transform.localRotation = Quaternion.Euler(Vector(json["rotation"], 0f));
            go.transform.localScale = Vector(json["scale"], 1f);
            foreach (JsonObject component in json["components"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                Type type = FindType((string)component["type"]);
                if (type is null)
                {
                    Debug.LogWarning("Prefab " + name + ": no component type " + component["type"]);
                    continue;
                }
                pending.Add(KeyValuePair.Create(go.AddComponentRaw(type), component));
            }
            foreach (JsonObject child in json["children"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                Node(child, "GameObject", pending).transform.Attach(go.transform);
            }
            return go;
        }

        private static Vector3 Vector(JsonNode node, float fallback)
        {
            float[] v = node?.AsArray().Select(n => n.GetValue<float>()).ToArray();
            return v is null ? new Vector3(fallback, fallback, fallback) : new Vector3(v[0], v[1], v[2]);
        }

        /// <summary>
        /// Types are matched by short class name only, taking the first hit among loaded
        /// assemblies. Unity binds a prefab's scripts by asset GUID, so same-named classes in
        /// different namespaces are not told apart here.
        /// </summary>
        private static Type FindType(string name)
        {
            if (!_types.TryGetValue(name, out Type found))
            {
                // Unity has every script assembly loaded; here the game's loads only once code refers to it.
                foreach (System.Reflection.AssemblyName reference in AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetReferencedAssemblies()).ToArray())
                {
                    try
                    {
                        System.Reflection.Assembly.Load(reference);
                    }
                    catch (System.IO.IOException)
                    {
                    }
                }
                found = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a =>
                    {
                        try
                        {
                            return a.GetTypes();
                        }
                        catch (System.Reflection.ReflectionTypeLoadException e)
                        {
                            return e.Types.Where(t => t is not null).ToArray();
                        }
                    })
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                if (found is not null)
                {
                    _types[name] = found;
                }
            }
            return found;
        }
    }
}
