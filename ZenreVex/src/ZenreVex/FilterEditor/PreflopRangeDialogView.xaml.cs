/*
 * WPF code-behind for a user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    public partial class PreflopRangeDialogView : UserControl
    {
        public PreflopRangeDialogView()
        {
            InitializeComponent();
        }
    }
}
