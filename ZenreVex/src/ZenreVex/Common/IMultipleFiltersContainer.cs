/*
 * Returns a sequence of integer filter ids from an object that holds more than one filter.
 */
using System.Collections.Generic;

namespace ZenreVex.Common
{
    public interface IMultipleFiltersContainer
    {
        IEnumerable<int> GetFilterIds();
    }
}
