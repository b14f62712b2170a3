/*
 * WPF user control whose code-behind only builds its XAML-declared layout when constructed.
 */
using System.Windows.Controls;

namespace ZenreVex.Import
{
    public partial class ImportProfilesConfigView : UserControl
    {
        public ImportProfilesConfigView()
        {
            InitializeComponent();
        }
    }
}
