/*
 * Code-behind for a WPF user control; construction just builds the element tree defined in its
 * XAML markup.
 */
using System.Windows.Controls;

namespace ZenreVex.MarkedHands;

public partial class DetachedPribeVexsView : UserControl
{
    public DetachedPribeVexsView()
    {
        InitializeComponent();
    }
}
