// Stand-in for GameSparks.Core.GSData (GameSparks SDK): typed reads over a dictionary of JSON-shaped values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameSparks.Core
{
    public class GSData
    {
        private readonly IDictionary<string, object> _data;

        public GSData() : this(null)
        {
        }

        public GSData(IDictionary<string, object> data)
        {
            _data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> BaseData => _data;

        public string JSON => GSJson.To(_data);

        public bool ContainsKey(string key) => _data.ContainsKey(key);

        public string GetString(string key) => Get(key) as string;

        public bool? GetBoolean(string key) => Get(key) as bool?;

        public int? GetInt(string key)
        {
            object value = Get(key);
            return value == null ? null : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public long? GetLong(string key)
        {
            object value = Get(key);
            return value == null ? null : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public DateTime? GetDate(string key)
        {
            object value = Get(key);
            if (value is string text)
            {
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            return value as DateTime?;
        }

        public GSData GetGSData(string key)
        {
            IDictionary<string, object> value = Get(key) as IDictionary<string, object>;
            return value == null ? null : new GSData(value);
        }

        public List<GSData> GetGSDataList(string key) =>
            List(key)?.Select(item => new GSData((IDictionary<string, object>)item)).ToList();

        public List<string> GetStringList(string key) => List(key)?.Select(item => item as string).ToList();

        public List<int> GetIntList(string key) =>
            List(key)?.Select(item => Convert.ToInt32(item, CultureInfo.InvariantCulture)).ToList();

        public List<object> GetObjectList(string key) => List(key)?.ToList();

        private object Get(string key)
        {
            object value;
            _data.TryGetValue(key, out value);
            return value;
        }

        private IEnumerable<object> List(string key) => (Get(key) as IList)?.Cast<object>();
    }
}
