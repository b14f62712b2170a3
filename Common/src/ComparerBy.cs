/*
 * Orders items of T by a key taken with _func, comparing the keys with the given comparer; the key
 * function runs twice per comparison.
 */
using System.Collections.Generic;

namespace Common
{
    public class ComparerBy<T, K> : IComparer<T>
    {
        private readonly System.Func<T, K> _func;
        private readonly IComparer<K> _comparer;

        public ComparerBy(System.Func<T, K> func, IComparer<K> comparer)
        {
            _func = func;
            _comparer = comparer;
        }

        public int Compare(T x, T y)
        {
            return _comparer.Compare(_func(x), _func(y));
        }
    }
}
