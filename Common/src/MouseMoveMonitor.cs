/*
 * Attached properties that detect whether the mouse has really moved over an element since
 * monitoring began. Enabling stores the pointer position relative to the element in the private
 * InitialMousePos property, either at once or on Loaded, and hooks PreviewMouseMove. The first
 * move farther than MaxDelta from that point sets MouseMovedOnce to true and unhooks the handler.
 * Nothing in this class resets MouseMovedOnce, so later moves change nothing.
 */
using System.Windows;
using System.Windows.Input;

namespace Common {
  public static class MouseMoveMonitor {
    public static readonly DependencyProperty EnableProperty =
      DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(MouseMoveMonitor),
        new PropertyMetadata(false, OnEnableChanged));

    public static bool GetEnable(DependencyObject obj) {
      return (bool)obj.GetValue(EnableProperty);
    }

    public static void SetEnable(DependencyObject obj, bool value) {
      obj.SetValue(EnableProperty, value);
    }

    public static readonly DependencyProperty MouseMovedOnceProperty =
      DependencyProperty.RegisterAttached("MouseMovedOnce", typeof(bool), typeof(MouseMoveMonitor),
        new PropertyMetadata(false));

    public static bool GetMouseMovedOnce(DependencyObject obj) {
      return (bool)obj.GetValue(MouseMovedOnceProperty);
    }

    public static void SetMouseMovedOnce(DependencyObject obj, bool value) {
      obj.SetValue(MouseMovedOnceProperty, value);
    }

    /// <summary>
    /// Distance in device-independent pixels, 2.0 by default, that the pointer may drift from its
    /// start before the change counts as a move.
    /// </summary>
    public static readonly DependencyProperty MaxDeltaProperty =
      DependencyProperty.RegisterAttached("MaxDelta", typeof(double), typeof(MouseMoveMonitor),
        new PropertyMetadata(2.0));

    public static double GetMaxDelta(DependencyObject obj) {
      return (double)obj.GetValue(MaxDeltaProperty);
    }

    public static void SetMaxDelta(DependencyObject obj, double value) {
      obj.SetValue(MaxDeltaProperty, value);
    }

    static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      if (d is FrameworkElement el) {
        // The handler is added only when Enable becomes true, and removed otherwise.
        el.PreviewMouseMove -= OnMouseMoved;
        if (!(bool)e.NewValue)
          return;
        el.PreviewMouseMove += OnMouseMoved;
        if (el.IsLoaded)
          el.SetValue(InitialMousePosProperty, Mouse.GetPosition(el));
        else
          el.Loaded += (s, e1) => el.SetValue(InitialMousePosProperty, Mouse.GetPosition(el));
      }
    }

    static void OnMouseMoved(object sender, MouseEventArgs e) {
      if (sender is UIElement el) {
        var pos = Mouse.GetPosition(el);
        // Example: with a start of (10,10) and MaxDelta 2, a move to (11,11) is about 1.41 away
        // and is ignored, while a move to (13,10) is 3 away and sets the flag.
        if (pos.DistanceTo((Point)el.GetValue(InitialMousePosProperty)) > GetMaxDelta(el)) {
          SetMouseMovedOnce(el, true);
          el.PreviewMouseMove -= OnMouseMoved;
        }
      }
    }

    /// <summary>
    /// Start positions are kept per element in InitialMousePosProperty.
    /// </summary>
    static readonly DependencyProperty InitialMousePosProperty =
      DependencyProperty.RegisterAttached("InitialMousePos", typeof(Point), typeof(MouseMoveMonitor),
        new PropertyMetadata(default(Point)));

    /// <summary>
    /// Fluent helper for elements built in code: it sets Enable and returns the same element so
    /// calls can be chained.
    /// </summary>
    public static T SetToMonitorMouseMove<T>(this T el, bool value = true) where T : DependencyObject {
      SetEnable(el, value);
      return el;
    }
  }
}
