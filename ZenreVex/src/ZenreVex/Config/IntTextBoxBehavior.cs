using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Attached behaviour for a text box holding a whole number, the int counterpart of
    /// DoubleTextBoxBehavior: ConfigAutoView enables it on int fields and binds Value two-way.
    /// Text that does not parse as an int is not pushed to Value.
    /// </summary>
    public class IntTextBoxBehavior
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(IntTextBoxBehavior), new PropertyMetadata(false, Enable));

        public static bool GetEnable(DependencyObject obj) => (bool)obj.GetValue(EnableProperty);
        public static void SetEnable(DependencyObject obj, bool value) => obj.SetValue(EnableProperty, value);

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.RegisterAttached("Value", typeof(int), typeof(IntTextBoxBehavior), new PropertyMetadata(0, ValueChanged));

        public static int GetValue(DependencyObject obj) => (int)obj.GetValue(ValueProperty);
        public static void SetValue(DependencyObject obj, int value) => obj.SetValue(ValueProperty, value);

        private static bool inChange = false;

        private static void Enable(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var textBox = (TextBox)d;
                textBox.Text = GetValue(textBox).ToString(CultureInfo.InvariantCulture);
                textBox.TextChanged += (_, _) =>
                {
                    if (int.TryParse(textBox.Text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int newValue) && newValue != GetValue(textBox))
                    {
                        inChange = true;
                        SetValue(textBox, newValue);
                        inChange = false;
                    }
                };
            }
        }

        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!inChange)
                ((TextBox)d).Text = ((int)e.NewValue).ToString(CultureInfo.InvariantCulture);
        }
    }
}
