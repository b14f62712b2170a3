/*
 * Lets a user paint a selection across cells by dragging. Pressing the left button on an element
 * flips IsSelected on its ISelectable DataContext. Entering other elements while the button is
 * still held gives their cells that same value. The value chosen on the press is kept in one
 * static field shared by every element with the attached Enabled property, so a press has to
 * happen before the drags that copy it.
 */
using Common;
using ZenreVex.Common;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.FilterEditor
{
    public class PreflopDiagramSelectionController
    {
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(PreflopDiagramSelectionController), new PropertyMetadata(false, OnEnabledChanged));

        /// <summary>
        /// Target value for the current drag, set on each press to the negation of the pressed
        /// cell's old state; e.g. pressing a selected cell stores false, so cells dragged over are
        /// cleared.
        /// </summary>
        static bool selectValue = false;

        public static bool GetEnabled(DependencyObject obj) => (bool)obj.GetValue(EnabledProperty);

        public static void SetEnabled(DependencyObject obj, bool value) => obj.SetValue(EnabledProperty, value);

        private static void OnEnabledChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            (s as UIElement).MouseEnter += OnMouseEnter;
            (s as UIElement).PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
        }

        private static void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            GetParent(element);
            var cell = element.DataContext as ISelectable;
            selectValue = !cell.IsSelected;
            cell.IsSelected = !cell.IsSelected;
        }

        private static void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                var element = sender as FrameworkElement;
                var cell = element.DataContext as ISelectable;
                cell.IsSelected = selectValue;
            }
        }

        private static ISelectionScope GetParent(UIElement element) => 
            (ISelectionScope)element.FindParent(h => h.Cast<FrameworkElement>().DataContext is ISelectionScope).Cast<FrameworkElement>().DataContext;
    }
}
