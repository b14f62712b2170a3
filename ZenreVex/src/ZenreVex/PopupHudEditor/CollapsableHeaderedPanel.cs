using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ZenreVex.Common
{
    /// <summary>
    /// A side panel of the editor: a toggle button showing Header above the Content; the content is
    /// hidden while IsCollapsed is set.
    /// </summary>
    public class CollapsableHeaderedPanel : HeaderedContentControl
    {
        public static readonly DependencyProperty IsCollapsedProperty = DependencyProperty.Register(nameof(IsCollapsed), typeof(bool), typeof(CollapsableHeaderedPanel),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool IsCollapsed
        {
            get => (bool)GetValue(IsCollapsedProperty);
            set => SetValue(IsCollapsedProperty, value);
        }

        public CollapsableHeaderedPanel()
        {
            var button = new FrameworkElementFactory(typeof(ToggleButton));
            button.SetValue(DockPanel.DockProperty, Dock.Top);
            button.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Header)) { RelativeSource = RelativeSource.TemplatedParent });
            button.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(IsCollapsed)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });

            var content = new FrameworkElementFactory(typeof(ContentPresenter), "content");

            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(button);
            panel.AppendChild(content);
            var template = new ControlTemplate(typeof(CollapsableHeaderedPanel)) { VisualTree = panel };
            var collapsed = new Trigger { Property = IsCollapsedProperty, Value = true };
            collapsed.Setters.Add(new Setter(VisibilityProperty, Visibility.Collapsed, "content"));
            template.Triggers.Add(collapsed);
            Template = template;
        }
    }
}
