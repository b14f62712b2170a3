using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The panel of one stat page: its items are placed by their top-left alignment and margin, so
    /// they overlap freely as laid out in the editor.
    /// </summary>
    public class StatsPagePanel : Grid
    {
    }
}
