/*
 * WPF user control whose visual content is defined in accompanying XAML markup.
 */
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public partial class ColorPickerDialogView : UserControl
    {
        public ColorPickerDialogView()
        {
            // Builds the XAML-declared content; without this the control renders empty.
            InitializeComponent();
        }
    }
}
