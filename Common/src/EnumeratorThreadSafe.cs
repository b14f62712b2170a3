using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Common
{
    /// <summary>
    /// Исправляет ошибку InvalidOperationException при работе Linq из разных потоков
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class EnumeratorThreadSafe<T> : IEnumerator<T>
    {
        /// <summary>
        /// Only MoveNext is locked. Current returns the item this thread got from its last MoveNext.
        /// Reset and Dispose go to the inner enumerator without taking the lock.
        /// </summary>
        private readonly IEnumerator<T> _innerEnumerator;
        private readonly object _lockObject = new object();
        private readonly ThreadLocal<T> _current = new ThreadLocal<T>();

        public EnumeratorThreadSafe(IEnumerator<T> innerEnumerator)
        {
            _innerEnumerator = innerEnumerator;
        }

        public void Dispose()
        {
            _innerEnumerator.Dispose();
            _current.Dispose();
        }

        /// <summary>
        /// The lock stops two threads from advancing the shared inner enumerator at the same
        /// moment.
        /// </summary>
        public bool MoveNext()
        {
            lock (_lockObject)
            {
                bool moved = _innerEnumerator.MoveNext();
                if (moved)
                {
                    _current.Value = _innerEnumerator.Current;
                }
                return moved;
            }
        }

        public void Reset()
        {
            _innerEnumerator.Reset();
        }

        public T Current
        {
            get { return _current.Value; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
