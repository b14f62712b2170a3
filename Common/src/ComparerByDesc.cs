/*
 * Sorts descending by key: the arguments are swapped before the keys are compared, so an item with
 * key 2 sorts before one with key 1.
 */
using System.Collections.Generic;

namespace Common
{
    public class ComparerByDesc<T, K> : IComparer<T>
    {
        private readonly System.Func<T, K> _func;
        private readonly IComparer<K> _comparer;

        public ComparerByDesc(System.Func<T, K> func, IComparer<K> comparer)
        {
            _func = func;
            _comparer = comparer;
        }

        public int Compare(T x, T y)
        {
            return _comparer.Compare(_func(y), _func(x));
        }
    }
}
