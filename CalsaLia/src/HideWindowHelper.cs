/*
 * Attached boolean IsVisible property that shows or hides the window it is set on when its value
 * changes, so a binding can drive window visibility. The default is true, so a window is left as
 * it is until a value is set.
 */
using System.Windows;
using Common;

namespace CalsaLia
{
    public class HideWindowHelper
    {
        public static readonly DependencyProperty IsVisibleProperty =
           DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(HideWindowHelper), new PropertyMetadata(true, OnHideWindowHelperChanged));

        public static bool GetIsVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(DependencyObject obj, bool value)
        {
            obj.SetValue(IsVisibleProperty, value);
        }

        private static void OnHideWindowHelperChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                // The target is treated as a Window: true calls Show and false calls Hide.
                if ((bool)e.NewValue)
                {
                    d.Cast<Window>().Show();
                }
                else
                {
                    d.Cast<Window>().Hide();
                }
            }
        }
    }
}
