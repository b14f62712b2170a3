/*
 * Extension helpers for sequences: logging-guarded enumeration, skipping up to a marker item, and
 * turning a single-pass enumerator into a sequence that can be enumerated many times. The replay
 * type buffers each item read from the source in a list guarded by a lock, so repeated or
 * concurrent enumerations see the same order and the source advances only once per item.
 */
using System.Collections.Generic;
using Gurock.SmartInspect;

namespace Common
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> EnumerateCatch<T>(this IEnumerable<T> en, SessionAdvanced log)
        {
            return new TryCatchEnumerator<T>(en, log).ToIEnumerable();
        }

        /// <summary>
        /// Yields the items after the first one equal to itemToStart, or nothing if none is equal.
        /// Example: [1,2,3,2] after 2 gives [3,2].
        /// </summary>
        public static IEnumerable<T> EnumerateAfter<T>(this IEnumerable<T> en, T itemToStart)
        {
            var found = false;
            foreach (var item in en)
            {
                if (found) yield return item;
                if (!found && Equals(item, itemToStart))
                {
                    found = true;
                }
            }
        }

        /// <summary>
        /// An enumerable over the enumerator that can be enumerated more than once: items are read
        /// from the enumerator once, as far as any enumeration gets, and replayed afterwards.
        /// </summary>
        public static IEnumerable<T> ToRepeatableIEnumerable<T>(this IEnumerator<T> enumerator)
        {
            return new RepeatableEnumerable<T>(enumerator);
        }

        private sealed class RepeatableEnumerable<T> : IEnumerable<T>
        {
            private readonly IEnumerator<T> _source;
            private readonly List<T> _read = new List<T>();
            private bool _finished;

            public RepeatableEnumerable(IEnumerator<T> source)
            {
                _source = source;
            }

            public IEnumerator<T> GetEnumerator()
            {
                for (var i = 0; ; i++)
                {
                    T item;
                    lock (_read)
                    {
                        // Only an enumeration that reaches past the buffer pulls from the source;
                        // the others read items already stored.
                        if (i >= _read.Count)
                        {
                            if (_finished || !_source.MoveNext())
                            {
                                // _finished ensures the source is disposed once and is never moved
                                // again after it ends.
                                if (!_finished)
                                {
                                    _finished = true;
                                    _source.Dispose();
                                }
                                yield break;
                            }
                            _read.Add(_source.Current);
                        }
                        item = _read[i];
                    }
                    // The item is yielded outside the lock, so the lock is not held while the
                    // caller handles it.
                    yield return item;
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
