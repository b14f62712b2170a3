using System.Windows.Controls;

namespace ZenreVex.MarkedHands
{
    /// <summary>
    /// The notes and labels of one hand (a RemarkedHandViewModel as DataContext).
    /// </summary>
    public partial class HandRemarksView : UserControl
    {
        public HandRemarksView()
        {
            InitializeComponent();
        }
    }
}
