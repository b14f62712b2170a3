/*
 * Attached MouseLeaveObserver property that calls OnMouseLeave on the element's current observer
 * each time the mouse leaves the element.
 */
using System.Windows;

namespace Common {
  public class MouseEventsHelper {
    public static readonly DependencyProperty MouseLeaveObserverProperty =
      DependencyProperty.RegisterAttached("MouseLeaveObserver", typeof(IMouseLeaveObserver),
        typeof(MouseEventsHelper),
        new PropertyMetadata(null,
          OnMouseLeaveObserverChanged));

    public static IMouseLeaveObserver GetMouseLeaveObserver(DependencyObject obj) {
      return (IMouseLeaveObserver)obj.GetValue(MouseLeaveObserverProperty);
    }

    public static void SetMouseLeaveObserver(DependencyObject obj, IMouseLeaveObserver value) {
      obj.SetValue(MouseLeaveObserverProperty, value);
    }

    static void OnMouseLeaveObserverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      // Subscribing only on a change from null to a value keeps one handler when the observer is
      // swapped; the handler is never removed and checks for null itself.
      if (e.NewValue != null && e.OldValue == null) {
        var el = (UIElement)d;
        el.MouseLeave += (s, e1) => { var observer = GetMouseLeaveObserver(el); if (observer != null) observer.OnMouseLeave(); };
      }
    }
  }
}
