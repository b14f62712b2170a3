using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;

namespace Common
{
    /// <summary>
    /// An observable collection that may be changed from any thread: each change runs on the
    /// dispatcher of the thread that created the collection, where its views listen.
    /// </summary>
    public class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        public ThreadSafeObservableCollection()
        {
        }

        /// <summary>Starts with the items given (none when null).</summary>
        public ThreadSafeObservableCollection(IEnumerable<T> items) : base(items ?? Enumerable.Empty<T>())
        {
        }

        protected override void InsertItem(int index, T item) => OnDispatcher(() => base.InsertItem(index, item));

        protected override void RemoveItem(int index) => OnDispatcher(() => base.RemoveItem(index));

        protected override void SetItem(int index, T item) => OnDispatcher(() => base.SetItem(index, item));

        protected override void MoveItem(int oldIndex, int newIndex) => OnDispatcher(() => base.MoveItem(oldIndex, newIndex));

        protected override void ClearItems() => OnDispatcher(() => base.ClearItems());

        private void OnDispatcher(Action action)
        {
            if (_dispatcher.CheckAccess())
                action();
            else
                _dispatcher.Invoke(action);
        }
    }
}
