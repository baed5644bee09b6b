// Stand-in for Unity's field serialization (Unity engine): reads and writes public and [SerializeField] fields as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serializer
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized], own and inherited.
        /// </summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t is not null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                fields.InsertRange(0, t.GetFields(Flags).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
            }
            return fields;
        }

        internal static JsonObject Write(object target)
        {
            JsonObject json = new JsonObject();
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                if (IsSerializable(field.FieldType))
                {
                    json[field.Name] = WriteValue(field.GetValue(target));
                }
            }
            return json;
        }

        private static JsonNode WriteValue(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case Enum e:
                    return JsonValue.Create(Convert.ToInt64(e));
                case string or bool or int or long or float or double or byte or short:
                    return JsonSerializer.SerializeToNode(value);
                // A UnityEngine.Object value is written as null here, whereas Unity's serializer
                // stores a reference to that object.
                case Object:
                    return null;
                case IList list:
                    return new JsonArray(list.Cast<object>().Select(WriteValue).ToArray());
                default:
                    return Write(value);
            }
        }

        private static bool IsSerializable(Type type)
        {
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : type;
            return element.IsPrimitive || element.IsEnum || element == typeof(string) || typeof(Object).IsAssignableFrom(element)
                || element.IsDefined(typeof(SerializableAttribute), false) || (element.IsValueType && element.Namespace == "UnityEngine");
        }

        /// <summary>
        /// Sets the target's fields named in the JSON object; a resolver turns values for Object-typed fields into objects.
        /// </summary>
        internal static void Read(JsonObject json, object target, Func<JsonNode, Type, object> resolver)
        {
            foreach (KeyValuePair<string, JsonNode> entry in json)
            {
                FieldInfo field = Fields(target.GetType()).LastOrDefault(f => f.Name == entry.Key);
                if (field is not null && IsSerializable(field.FieldType))
                {
                    field.SetValue(target, ReadValue(entry.Value, field.FieldType, field.GetValue(target), resolver));
                }
                else if (target.GetType().GetProperty(entry.Key) is PropertyInfo property && property.CanWrite && property.DeclaringType.Namespace?.StartsWith("UnityEngine") == true)
                {
                    property.SetValue(target, ReadValue(entry.Value, property.PropertyType, property.GetValue(target), resolver));
                }
            }
        }

        private static object ReadValue(JsonNode node, Type type, object existing, Func<JsonNode, Type, object> resolver)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return resolver is null ? existing : resolver(node, type);
            }
            // A null value leaves a class-typed field null here, whereas Unity's serializer never
            // keeps null in a [Serializable] class field and creates an empty instance instead.
            if (node is null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                return node.GetValueKind() == JsonValueKind.String ? Enum.Parse(type, node.GetValue<string>()) : Enum.ToObject(type, node.GetValue<long>());
            }
            if (type.IsPrimitive || type == typeof(string))
            {
                return node.Deserialize(type);
            }
            if (node is JsonArray array)
            {
                Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(float);
                object[] items = array.Select(item => ReadValue(item, element, null, resolver)).ToArray();
                if (type.IsArray)
                {
                    Array result = Array.CreateInstance(element, items.Length);
                    Array.Copy(items, result, items.Length);
                    return result;
                }
                if (type.IsGenericType)
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    Array.ForEach(items, item => list.Add(item));
                    return list;
                }
                // A JSON array for any other type is read as floats, so a Quaternion comes from
                // three Euler angles and a Color from three or four channels, whereas Unity stores
                // a quaternion by its x, y, z, w fields and a colour by its r, g, b, a fields.
                float[] f = items.Cast<float>().ToArray();
                if (type == typeof(Quaternion))
                {
                    return Quaternion.Euler(f[0], f[1], f[2]);
                }
                if (type == typeof(Color))
                {
                    return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
                }
                return type == typeof(Vector2) ? new Vector2(f[0], f[1]) : new Vector3(f[0], f[1], f[2]);
            }
            object value = existing ?? (type.IsValueType || type.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) is not null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));
            Read((JsonObject)node, value, resolver);
            return value;
        }
    }
}
