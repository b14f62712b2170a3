/*
 * Writes weighted preflop cells out as text, returned in a StringBuilder.
 */
using System.Collections.Generic;
using System.Text;

namespace ZenreVex.DataView.Services
{
    public interface ISolverExporter
    {
        StringBuilder Export(IEnumerable<WeightedPreflopCell> cells);
    }
}
