using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Mirrors a source collection: each source item is converted once, and every later add,
    /// remove, replace, move or reset of the source is repeated here at the same index.
    /// </summary>
    public class SyncObservableCollection<TSource, TTarget> : ThreadSafeObservableCollection<TTarget>
    {
        private readonly ObservableCollection<TSource> source;
        private readonly IConverter<TSource, TTarget> converter;

        public SyncObservableCollection(ObservableCollection<TSource> source, IConverter<TSource, TTarget> converter)
            : base(source.Select(converter.Convert).ToList())
        {
            this.source = source;
            this.converter = converter;
            source.CollectionChanged += OnSourceChanged;
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (var i = 0; i < e.NewItems.Count; i++)
                        Insert(e.NewStartingIndex + i, converter.Convert((TSource)e.NewItems[i]));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    for (var i = 0; i < e.OldItems.Count; i++)
                        RemoveAt(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    for (var i = 0; i < e.NewItems.Count; i++)
                        this[e.NewStartingIndex + i] = converter.Convert((TSource)e.NewItems[i]);
                    break;
                case NotifyCollectionChangedAction.Move:
                    Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    Clear();
                    foreach (var item in source)
                        Add(converter.Convert(item));
                    break;
            }
        }
    }
}
