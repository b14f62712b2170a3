/*
 * Defines an attached bool property that marks a stat page element as its empty space. Once it is
 * set to true, mouse presses on the element itself, but not on its children, call
 * OnEmptySpaceClick on the StatPageViewModel in its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class StatPageEmptySpaceHelper
    {
        public static readonly DependencyProperty IsEmptySpaceProviderProperty = DependencyProperty.RegisterAttached("IsEmptySpaceProvider", typeof(bool), typeof(StatPageEmptySpaceHelper), new PropertyMetadata(false, OnIsEmptySpaceProviderPropertyChanged));
        
        public static bool GetIsEmptySpaceProvider(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEmptySpaceProviderProperty);
        }

        public static void SetIsEmptySpaceProvider(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEmptySpaceProviderProperty, value);
        }
        
        private static void OnIsEmptySpaceProviderPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var element = (FrameworkElement)d;
                // PreviewMouseDown tunnels, so this runs before any child handlers. Setting the
                // property back to false does not remove the handler, and each further true adds
                // another.
                element.PreviewMouseDown += (s, ea) =>
                {
                    // Source equals the element only when the press did not land on a child inside
                    // it.
                    if (Equals(ea.Source, element))
                        element.DataContext.Cast<StatPageViewModel>().OnEmptySpaceClick();
                };
            }
        }
    }
}
