/*
 * WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace ZenreVex.Import;

public partial class PlayedHandsIndicatorView : UserControl
{
    public PlayedHandsIndicatorView()
    {
        this.InitializeComponent();
    }
}
