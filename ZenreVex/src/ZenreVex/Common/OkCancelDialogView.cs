using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.Common
{
    /// <summary>
    /// The dialog's content above an Ok and a Cancel button bound to the OkCommand and
    /// CancelCommand of the data context (an <see cref="OkCancelDialogViewModel{T}"/>).
    /// </summary>
    public class OkCancelDialogView : UserControl
    {
        public OkCancelDialogView(FrameworkElement content)
        {
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            buttons.Children.Add(CreateButton("Ok", "OkCommand", isDefault: true));
            buttons.Children.Add(CreateButton(Properties.Common.Cancel, "CancelCommand", isDefault: false));

            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(content);
            Content = panel;
        }

        private static Button CreateButton(string text, string commandPath, bool isDefault)
        {
            var button = new Button { Content = text, MinWidth = 80, Margin = new Thickness(4, 0, 0, 0), IsDefault = isDefault, IsCancel = !isDefault };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            return button;
        }
    }
}
