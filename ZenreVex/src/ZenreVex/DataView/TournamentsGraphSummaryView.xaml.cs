/*
 * Code-behind for a UserControl whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public partial class TournamentsGraphSummaryView : UserControl
    {
        public TournamentsGraphSummaryView()
        {
            InitializeComponent();
        }
    }
}
