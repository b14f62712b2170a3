using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MaterialBrataRo
{
    /// <summary>
    /// Expander whose arrow can be docked on either side of the header and drawn with its own brush.
    /// </summary>
    public class MaterialExpander : Expander
    {
        static MaterialExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaterialExpander), new FrameworkPropertyMetadata(typeof(MaterialExpander)));
        }

        public static readonly DependencyProperty ArrowDockProperty = DependencyProperty.Register(
            nameof(ArrowDock), typeof(Dock), typeof(MaterialExpander), new PropertyMetadata(Dock.Right));

        public static readonly DependencyProperty ExpanderArrowBrushProperty = DependencyProperty.Register(
            nameof(ExpanderArrowBrush), typeof(Brush), typeof(MaterialExpander), new PropertyMetadata(Brushes.Black));

        public Dock ArrowDock
        {
            get => (Dock)GetValue(ArrowDockProperty);
            set => SetValue(ArrowDockProperty, value);
        }

        public Brush ExpanderArrowBrush
        {
            get => (Brush)GetValue(ExpanderArrowBrushProperty);
            set => SetValue(ExpanderArrowBrushProperty, value);
        }
    }
}
