// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON of public and [SerializeField] fields.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj is null ? "" : Serializer.Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Serializer.Read(JsonNode.Parse(json).AsObject(), objectToOverwrite, null);
        }
    }
}
