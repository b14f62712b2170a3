using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>
    /// Shows Text; while IsInEditMode is set it shows a text box instead, and Enter or leaving the
    /// box writes the text back and ends the edit.
    /// </summary>
    public class EditableTextBlock : ContentControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(EditableTextBlock),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(nameof(IsInEditMode), typeof(bool), typeof(EditableTextBlock),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((EditableTextBlock)d).UpdateView()));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsInEditMode
        {
            get => (bool)GetValue(IsInEditModeProperty);
            set => SetValue(IsInEditModeProperty, value);
        }

        public EditableTextBlock()
        {
            UpdateView();
        }

        private void UpdateView()
        {
            if (IsInEditMode)
            {
                var textBox = new TextBox { Text = Text };
                textBox.KeyDown += (s, e) =>
                {
                    if (e.Key == Key.Enter)
                        EndEdit(textBox);
                };
                textBox.LostFocus += (s, e) => EndEdit(textBox);
                textBox.Loaded += (s, e) =>
                {
                    textBox.Focus();
                    textBox.SelectAll();
                };
                Content = textBox;
            }
            else
            {
                var textBlock = new TextBlock();
                textBlock.SetBinding(TextBlock.TextProperty, new Binding(nameof(Text)) { Source = this });
                Content = textBlock;
            }
        }

        private void EndEdit(TextBox textBox)
        {
            if (!IsInEditMode)
                return;

            Text = textBox.Text;
            IsInEditMode = false;
        }
    }
}
