/*
 * Attached behaviour that turns mouse clicks on elements into selection requests for enclosing
 * selection scopes. Enabled hooks the tunneling preview mouse-down events and EnableByBubble hooks
 * the bubbling ones. Both feed one handler, and right-clicks get through only when
 * ToSelectOnRightClick is set. The handler gathers ISelectionScope data contexts from the clicked
 * element upward, finds the ISelectable under the click, and offers it to each scope in turn until
 * one marks the request handled. A static field remembers the last handled event args, so a single
 * click seen by several elements is processed once.
 */
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Common
{
    public class SelectableController
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(SelectableController), new PropertyMetadata(false, OnEnabledPropertyChanged));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeof(SelectableController), new PropertyMetadata(false));

        public static readonly DependencyProperty ToSelectOnRightClickProperty =
            DependencyProperty.RegisterAttached("ToSelectOnRightClick", typeof(bool), typeof(SelectableController), new PropertyMetadata(false));

        public static readonly DependencyProperty EnableByBubbleProperty =
            DependencyProperty.RegisterAttached("EnableByBubble", typeof(bool), typeof(SelectableController), new PropertyMetadata(false, OnEnableByBubblePropertyChanged));

        /// <summary>
        /// Hooks the tunneling preview events, so the element sees a click before its descendants
        /// can handle it.
        /// </summary>
        private static void OnEnabledPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((UIElement)sender).PreviewMouseLeftButtonDown += MouseLeftButtonUp;
            ((UIElement)sender).PreviewMouseRightButtonDown += MouseRightButtonUp;
        }

        /// <summary>
        /// Same handlers on the bubbling events, which reach this element only if nothing below it
        /// marked them handled.
        /// </summary>
        private static void OnEnableByBubblePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((UIElement)sender).MouseLeftButtonDown += MouseLeftButtonUp;
            ((UIElement)sender).MouseRightButtonDown += MouseRightButtonUp;
        }

        /// <summary>
        /// Right-button presses take the left-button path only when the sender opts in. The pressed
        /// right button is then reported to the scope through Mouse.RightButton.
        /// </summary>
        private static void MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (GetToSelectOnRightClick(sender as DependencyObject))
                MouseLeftButtonUp(sender, e);
        }

        /// <summary>
        /// Shared across every element using this behaviour, and written only after some scope has
        /// handled the click.
        /// </summary>
        private static MouseButtonEventArgs lastE;

        private static void MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (lastE == e)
            {
                // необходимо, т.к. события приходят дважды, они от разных соседних элементов, где используется один и тот же поиск родителя
                return;
            }

            // Starts at the clicked element, or at the sender when OriginalSource is not a
            // FrameworkElement, and collects every ancestor data context that is a selection
            // scope.
            var contextes = (e.OriginalSource as FrameworkElement ?? sender as FrameworkElement).FindAllParentsDataContexts<ISelectionScope>();
            // The clicked element's own scope context is put first, so it gets the first chance to
            // handle the selection.
            if ((e.OriginalSource as FrameworkElement)?.DataContext is ISelectionScope)
                contextes.Insert(0, ((FrameworkElement) e.OriginalSource).DataContext as ISelectionScope);

            foreach (var scope in contextes)
            {
                // A source that is not a UIElement, such as a Run inside text, falls back to the
                // sender so the UIElement cast below works.
                var sourceObject = e.OriginalSource is UIElement ? e.OriginalSource : sender;
                var selectableDataContext =
                    sourceObject as ISelectable ??
                    ((UIElement) sourceObject).FindParentsDataContext<ISelectable>();
                // Selection goes ahead only when the selectable under the click is this sender's
                // own DataContext, so an outer element does not select on behalf of a nested item
                // with a different context.
                if (selectableDataContext != null &&
                    selectableDataContext == ((FrameworkElement) sender).DataContext)
                {
                    // The modifier checks use equality, so holding Ctrl and Shift together sets
                    // neither flag.
                    var args = new SelectionInitiatedArgs(selectableDataContext, Keyboard.Modifiers == ModifierKeys.Control,
                        Keyboard.Modifiers == ModifierKeys.Shift, Mouse.RightButton == MouseButtonState.Pressed);
                    scope.OnSelectionInitiated(args);
                    // The first scope that handles the request ends the search. Only then is the
                    // args object remembered, so an unhandled click can still be taken up by
                    // another element.
                    if (args.Handled)
                    {
                        lastE = e;
                        break;
                    }
                }
            }
        }

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        public static bool GetIsSelected(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsSelectedProperty);
        }

        public static void SetIsSelected(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSelectedProperty, value);
        }

        public static bool GetToSelectOnRightClick(DependencyObject obj)
        {
            return (bool) obj.GetValue(ToSelectOnRightClickProperty);
        }

        public static void SetToSelectOnRightClick(DependencyObject obj, bool value)
        {
            obj.SetValue(ToSelectOnRightClickProperty, value);
        }

        public static bool GetEnableByBubble(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnableByBubbleProperty);
        }

        public static void SetEnableByBubble(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableByBubbleProperty, value);
        }
    }
}
