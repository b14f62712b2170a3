/*
 * WPF UserControl code-behind whose constructor only builds its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// Interaction logic for ExportPreflopRangeDialogView.xaml
    /// </summary>
    public partial class ExportPreflopRangeDialogView : UserControl
    {
        public ExportPreflopRangeDialogView()
        {
            // Without this call, elements declared in markup stay unbuilt.
            InitializeComponent();
        }
    }
}
