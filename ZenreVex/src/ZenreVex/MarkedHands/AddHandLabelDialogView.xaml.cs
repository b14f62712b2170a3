/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace ZenreVex.MarkedHands;

public partial class AddHandLabelDialogView : UserControl
{
    public AddHandLabelDialogView()
    {
        InitializeComponent();
    }
}
