// Stand-in for GameSparks.Core.GSEnumerable<T> (GameSparks SDK): wraps each item of a JSON list as it is read.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameSparks.Core
{
    public class GSEnumerable<T> : IEnumerable<T>
    {
        private readonly IEnumerable<object> _items;
        private readonly Func<GSData, T> _wrap;

        public GSEnumerable(IEnumerable<object> items, Func<GSData, T> wrap)
        {
            _items = items ?? new List<object>();
            _wrap = wrap;
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (object item in _items)
            {
                yield return _wrap(new GSData((IDictionary<string, object>)item));
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
