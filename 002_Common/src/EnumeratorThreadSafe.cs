using System;
using System.Collections;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Исправляет ошибку InvalidOperationException при работе Linq из разных потоков
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class EnumeratorThreadSafe<T> : IEnumerator<T>
    {
        /// <summary>
        /// Only MoveNext is locked. Current, Reset and Dispose go to the inner enumerator without
        /// taking the lock.
        /// </summary>
        private readonly IEnumerator<T> _innerEnumerator;
        private readonly object _lockObject = new object();

        public EnumeratorThreadSafe(IEnumerator<T> innerEnumerator)
        {
            _innerEnumerator = innerEnumerator;
        }

        public void Dispose()
        {
            _innerEnumerator.Dispose();
        }

        /// <summary>
        /// The lock stops two threads from advancing the shared inner enumerator at the same
        /// moment.
        /// </summary>
        public bool MoveNext()
        {
            lock (_lockObject)
            {
                return _innerEnumerator.MoveNext();
            }
        }

        public void Reset()
        {
            _innerEnumerator.Reset();
        }

        public T Current
        {
            get { return _innerEnumerator.Current; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
