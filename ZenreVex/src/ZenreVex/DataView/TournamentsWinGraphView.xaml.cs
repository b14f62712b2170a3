/*
 * Code-behind for a UserControl that only loads its XAML-defined content in the constructor and
 * holds no state of its own.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for TournamentsWinGraphView.xaml
    /// </summary>
    public partial class TournamentsWinGraphView : UserControl
    {
        public TournamentsWinGraphView()
        {
            InitializeComponent();
        }
    }
}
