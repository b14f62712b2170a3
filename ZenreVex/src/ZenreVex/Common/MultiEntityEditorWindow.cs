using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.Common
{
    /// <summary>
    /// The window of an entities editor (<see cref="MultiEntityEditorViewModel{T,TViewModel}"/>):
    /// the entities tree on the left, the selected entity's editor on the right, Ok and Cancel
    /// below. The main window tells editor windows by this type.
    /// </summary>
    public class MultiEntityEditorWindow : Window
    {
        public MultiEntityEditorWindow()
        {
            SetBinding(TitleProperty, new Binding("Title"));

            var tree = new TreeView { MinWidth = 220 };
            tree.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("EntitiesTree.Children"));
            var itemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding("Children") };
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding());
            itemTemplate.VisualTree = text;
            tree.ItemTemplate = itemTemplate;
            tree.SetBinding(TreeViewHelper.SelectedItemProperty, new Binding("EntitiesTree.SelectedItem") { Mode = BindingMode.TwoWay });

            var editor = new ContentControl();
            editor.SetBinding(ContentProperty, new Binding("Editor"));

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            buttons.Children.Add(CreateButton("Ok", "OkCommand"));
            buttons.Children.Add(CreateButton(Properties.Common.Cancel, "CancelCommand"));

            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel.SetDock(tree, Dock.Left);
            panel.Children.Add(buttons);
            panel.Children.Add(tree);
            panel.Children.Add(editor);
            Content = panel;

            DataContextChanged += (sender, args) =>
            {
                if (args.NewValue is global::Common.IDialogViewModel<object> dialog)
                    dialog.DialogCanceled += Close;
            };
        }

        private static Button CreateButton(string text, string commandPath)
        {
            var button = new Button { Content = text, MinWidth = 80, Margin = new Thickness(4, 0, 0, 0) };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            return button;
        }
    }

    public class MultiEntityEditorWindow<T> : MultiEntityEditorWindow where T : MultiEntity
    {
    }
}
