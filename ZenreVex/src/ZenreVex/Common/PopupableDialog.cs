using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ZenreVex.Common
{
    /// <summary>
    /// A toggle button showing Header; checking it opens the dialog (Content, shown with the DataContext's bindings)
    /// in a popup below the button, and clicking outside closes it again.
    /// </summary>
    public class PopupableDialog : HeaderedContentControl
    {
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(PopupableDialog),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public PopupableDialog()
        {
            var button = new FrameworkElementFactory(typeof(ToggleButton));
            button.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Header)) { RelativeSource = RelativeSource.TemplatedParent });
            button.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(IsOpen)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });

            var popup = new FrameworkElementFactory(typeof(Popup));
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(IsOpen)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            popup.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.AppendChild(button);
            panel.AppendChild(popup);
            Template = new ControlTemplate(typeof(PopupableDialog)) { VisualTree = panel };
        }
    }
}
