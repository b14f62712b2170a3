/*
 * Defines an attached bool property Enable. When its value changes, empty handlers are subscribed
 * to the element's left mouse button down and up events, for both the tunneling and the bubbling
 * forms.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public class MenuDebug
    {
        public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(MenuDebug), new PropertyMetadata(false, OnEnableChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        /// <summary>
        /// hack. user attached property just for mouse input listener catching.
        /// </summary>
        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fe = (FrameworkElement)d;
            // The handlers do nothing and leave Handled unset, so event routing is unchanged. Each
            // change of Enable, to true or to false, adds another set, and the element must be a
            // FrameworkElement or the cast above throws.
            fe.MouseLeftButtonDown += (s, m) => { };
            fe.PreviewMouseLeftButtonDown += (s, m) => { };
            fe.MouseLeftButtonUp += (s, m) => { };
            fe.PreviewMouseLeftButtonUp += (s, m) => { };
        }
    }
}
