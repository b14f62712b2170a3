using System.Collections;
using System.Collections.Generic;

namespace Common.Infrastracture
{
    /// <summary>
    /// The first Count entries of a reused buffer (see StringSplitter): valid only until the next
    /// Split on the same splitter.
    /// </summary>
    public struct SplittedStringArray : IEnumerable<string>
    {
        private readonly string[] _strings;

        public SplittedStringArray(string[] strings, int count)
        {
            _strings = strings;
            Count = count;
        }

        public int Count { get; }

        public string this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new System.IndexOutOfRangeException();
                return _strings[index];
            }
        }

        public IEnumerator<string> GetEnumerator()
        {
            for (var i = 0; i < Count; i++)
                yield return _strings[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
