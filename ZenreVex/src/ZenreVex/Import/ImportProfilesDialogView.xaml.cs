/*
 * WPF user control with no logic beyond building its XAML-declared layout in its constructor.
 */
using System.Windows.Controls;

namespace ZenreVex.Import
{
    public partial class ImportProfilesDialogView : UserControl
    {
        public ImportProfilesDialogView()
        {
            InitializeComponent();
        }
    }
}
