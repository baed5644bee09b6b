// Stand-in for GameSparks.Core.GSRequestData (GameSparks SDK): a GSData the caller fills.
using System.Collections.Generic;

namespace GameSparks.Core
{
    public class GSRequestData : GSData
    {
        public GSRequestData()
        {
        }

        public GSRequestData(IDictionary<string, object> data) : base(data)
        {
        }

        public GSRequestData AddString(string key, string value) => Add(key, value);

        public GSRequestData AddStringList(string key, List<string> value) => Add(key, value);

        public GSRequestData AddNumberList(string key, List<int> value) => Add(key, value);

        private GSRequestData Add(string key, object value)
        {
            BaseData[key] = value;
            return this;
        }
    }
}
