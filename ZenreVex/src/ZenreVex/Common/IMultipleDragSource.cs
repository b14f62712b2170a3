/*
 * Multi-object counterpart of IDragSource, returning a list of drag data objects.
 */
using System.Collections.Generic;

namespace ZenreVex.Common
{
    public interface IMultipleDragSource
    {
        List<object> GetDragDatas();
    }
}
