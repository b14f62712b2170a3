/*
 * A WPF user control whose code-behind loads its XAML and exposes one bindable brush property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for PopupView.xaml
    /// </summary>
    public partial class PopupView : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the brush is null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty SelectionMarkerBrushProperty = DependencyProperty.Register("SelectionMarkerBrush", typeof(Brush), typeof(PopupView));
        public Brush SelectionMarkerBrush
        {
            get { return (Brush)GetValue(SelectionMarkerBrushProperty); }
            set { SetValue(SelectionMarkerBrushProperty, value); }
        }

        public PopupView()
        {
            // Builds the XAML's elements.
            InitializeComponent();
        }
    }
}
