using System;
using System.Collections;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Wraps an enumeration so that an exception thrown while moving to the next item is logged
    /// and ends the enumeration instead of reaching the caller.
    /// </summary>
    public class TryCatchEnumerator<T> : IEnumerator<T>
    {
        private readonly IEnumerable<T> _source;
        private readonly SessionAdvanced _log;
        private IEnumerator<T> _enumerator;

        public TryCatchEnumerator(IEnumerable<T> source, SessionAdvanced log)
        {
            _source = source;
            _log = log;
        }

        public T Current => _enumerator.Current;

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            try
            {
                if (_enumerator == null)
                    _enumerator = _source.GetEnumerator();
                return _enumerator.MoveNext();
            }
            catch (Exception ex)
            {
                _log?.LogExceptionUnique("in TryCatchEnumerator<" + typeof(T).Name + ">.MoveNext", ex);
                return false;
            }
        }

        public void Reset()
        {
            _enumerator?.Dispose();
            _enumerator = null;
        }

        public void Dispose()
        {
            _enumerator?.Dispose();
        }

        public IEnumerable<T> ToIEnumerable()
        {
            using (this)
            {
                while (MoveNext())
                    yield return Current;
            }
        }
    }
}
