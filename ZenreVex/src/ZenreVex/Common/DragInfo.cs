using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Payload keyed by type, holding at most one item per type. A later item of the same type
    /// replaces the earlier one.
    /// </summary>
    public class DragInfo
    {
        public Dictionary<Type, object> Datas = new Dictionary<Type, object>();

        /// <summary>
        /// Keys by the static type T, which can differ from the runtime type that AddDataAndCast
        /// uses.
        /// </summary>
        public DragInfo AddData<T>(T data)
        {
            Datas.AddOrSet(typeof(T), data);
            return this;
        }

        public Point DropPoint;

        /// <summary>
        /// The item stored under type T, else the first item that is a T (a stats table or preflop
        /// diagram page item is stored under its own type and asked for as a page item), or null.
        /// </summary>
        public T GetData<T>() where T : class => Datas.TryGetValue(typeof(T), out var data) ? data as T : Datas.Values.OfType<T>().FirstOrDefault();

        public void AddDataAndCast(object data)
        {
            if (data != null) 
                Datas.AddOrSet(data.GetType(), data);
        }

        public IEnumerable<IDependsOnDropTarget> GetDatasDependantOnDropTarget()
        {
            return Datas.Values.OfType<IDependsOnDropTarget>();
        }
    }
}
