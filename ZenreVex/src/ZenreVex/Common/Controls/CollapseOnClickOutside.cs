/*
 * Attached behaviour that collapses an element when the user presses the mouse anywhere outside
 * it. Setting Enable to true finds the element's parent window and hooks that window's
 * PreviewMouseDown. Each press that starts outside the element, while the element is not
 * collapsed, collapses it and marks the event handled. Only a change to true is acted on.
 */
using Common;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common.Controls
{
    public static class CollapseOnClickOutside
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(CollapseOnClickOutside), new PropertyMetadata(false, OnEnableChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d;

            if ((bool)e.NewValue == true)
            {
                var control = (UIElement)element;

                // If no parent window is found, nothing is hooked and this change of Enable has no
                // effect.
                var window = element.FindParentWindow();
                if (window == null)
                {
                    return;
                }

                window.PreviewMouseDown += (sender, eventArgs) =>
                {
                    // Try to cast original source to a DependencyObject (WPF)
                    if (eventArgs.OriginalSource is DependencyObject dependencyObject)
                    {
                        // If the initial click was outside of the element then close it
                        if (control.Visibility != Visibility.Collapsed && dependencyObject != element && ((DependencyObject)dependencyObject).IsDescendantOf(control) == false)
                        {
                            // A press in a visual that has an ancestor whose type is named
                            // PopupRoot leaves the element open, so clicks inside popups do not
                            // count as outside.
                            DependencyObject target = dependencyObject.FindParent((x) => x.GetType().Name == "PopupRoot");

                            if (target == null)
                            {
                                // Handling the preview event keeps the same press from reaching
                                // the control under the mouse, so an outside click only closes the
                                // element.
                                eventArgs.Handled = true;
                                control.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                };
            }
        }
    }
}
