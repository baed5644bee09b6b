// Stand-in for Unity's Instantiate (Unity engine): copies a hierarchy and points references inside it at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                return original.CloneShallow();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            GameObject root = Copy(source, map, made);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToArray())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            root.transform.Attach(parent);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            foreach (GameObject go in made)
            {
                go.Live = true;
                Engine.Register(go);
                go.Components.ForEach(Engine.Register);
            }
            Engine.Awaken(root);
            return original is GameObject ? root : map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject go = new GameObject(source.name, false) { tag = source.tag };
            go.SetActiveQuiet(source.activeSelf);
            made.Add(go);
            map[source] = go;
            if (source.transform is RectTransform)
            {
                go.transform.ReplaceWith(new RectTransform { GameObjectRef = go });
            }
            map[source.transform] = go.transform;
            foreach (Component component in source.Components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.GameObjectRef = go;
                go.Components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.Children)
            {
                Copy(child.gameObject, map, made).transform.Attach(go.transform);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field without NonSerialized is copied, private ones too;
                    // Unity copies only serialized fields (public or SerializeField), so other
                    // private fields keep their defaults in its clones.
                    if (!field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object reference)
            {
                return map.TryGetValue(reference, out Object copy) ? copy : reference;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Other class instances are shared with the original here, while Unity deep-copies
            // Serializable classes held in serialized fields.
            return value;
        }
    }
}
