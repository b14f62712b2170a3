/*
 * Exposes the list of action strings shown in a filter action row.
 */
using System.Collections.Generic;

namespace ZenreVex.DataView
{
    public interface IFilterActionRowViewModel
    {
        List<string> Actions { get; }
    }
}
