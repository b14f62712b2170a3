/*
 * Attached properties that forward an element's focus and left mouse button presses to observer
 * objects, passing the element's DataContext. Setting ItemFocusedObserver subscribes a GotFocus
 * handler, and setting MouseClickOnItemObserver subscribes a PreviewMouseLeftButtonDown handler.
 * Each handler reads the attached observer when the event fires, so replacing the observer
 * redirects later events.
 */
using System.Windows;

namespace Common
{
    public class ListBoxItemHelper
    {
        public static readonly DependencyProperty ItemFocusedObserverProperty =
            DependencyProperty.RegisterAttached("ItemFocusedObserver", typeof(IItemFocusedObserver),
                typeof(ListBoxItemHelper),
                new PropertyMetadata(null,
                    OnItemFocusedObserverChanged));

        public static IItemFocusedObserver GetItemFocusedObserver(DependencyObject obj)
        {
            return (IItemFocusedObserver)obj.GetValue(ItemFocusedObserverProperty);
        }

        public static void SetItemFocusedObserver(DependencyObject obj, IItemFocusedObserver value)
        {
            obj.SetValue(ItemFocusedObserverProperty, value);
        }

        static void OnItemFocusedObserverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var el = (FrameworkElement)d;
            // GotFocus bubbles, so focus moving to any descendant of the element also notifies the
            // observer with the element's DataContext.
            el.GotFocus += (s, e1) => { GetItemFocusedObserver(el).OnItemFocused(el.DataContext); };
        }

        public static readonly DependencyProperty MouseClickOnItemObserverProperty =
            DependencyProperty.RegisterAttached("MouseClickOnItemObserver", typeof(IMouseClickOnItemObserver),
                typeof(ListBoxItemHelper),
                new PropertyMetadata(null,
                    OnMouseClickOnItemObserverChanged));

        public static IMouseClickOnItemObserver GetMouseClickOnItemObserver(DependencyObject obj)
        {
            return (IMouseClickOnItemObserver)obj.GetValue(MouseClickOnItemObserverProperty);
        }

        public static void SetMouseClickOnItemObserver(DependencyObject obj, IMouseClickOnItemObserver value)
        {
            obj.SetValue(MouseClickOnItemObserverProperty, value);
        }

        static void OnMouseClickOnItemObserverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var el = (FrameworkElement)d;
            // The tunnelling Preview event is raised before child controls handle the press, so
            // presses on inner controls still reach the observer.
            el.PreviewMouseLeftButtonDown += (s, e1) =>
            {
                GetMouseClickOnItemObserver(el).OnMouseClickOnItem(el.DataContext);
            };
        }

    }
}
