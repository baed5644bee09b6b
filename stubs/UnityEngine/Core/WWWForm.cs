// Stand-in for UnityEngine.WWWForm (Unity engine): form fields to post with a WWW.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        public void AddField(string fieldName, string value)
        {
            _fields[fieldName] = value;
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            _fields[fieldName] = contents;
        }
    }
}
