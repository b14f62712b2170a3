using System.Windows;
using System.Windows.Input;

namespace Common {
  /// <summary>
  /// Attached properties that report a double click on an element to an observer. The double click
  /// is taken from the left button, or from the right button when ByRightClick is set.
  /// </summary>
  public static class DoubleClickHelper {
    public static readonly DependencyProperty ByRightClickProperty =
      DependencyProperty.RegisterAttached("ByRightClick", typeof(bool), typeof(DoubleClickHelper),
        new PropertyMetadata(false));

    public static bool GetByRightClick(DependencyObject obj) {
      return (bool)obj.GetValue(ByRightClickProperty);
    }

    public static void SetByRightClick(DependencyObject obj, bool value) {
      obj.SetValue(ByRightClickProperty, value);
    }

    public static readonly DependencyProperty DoubleClickObserverProperty =
      DependencyProperty.RegisterAttached("DoubleClickObserver", typeof(IDoubleClickObserver), typeof(DoubleClickHelper),
        new PropertyMetadata(null, OnDoubleClickObserverChanged));

    public static IDoubleClickObserver GetDoubleClickObserver(DependencyObject obj) {
      return (IDoubleClickObserver)obj.GetValue(DoubleClickObserverProperty);
    }

    public static void SetDoubleClickObserver(DependencyObject obj, IDoubleClickObserver value) {
      obj.SetValue(DoubleClickObserverProperty, value);
    }

    static void OnDoubleClickObserverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      if (!(d is UIElement element))
        return;
      element.PreviewMouseDown -= OnPreviewMouseDown;
      if (e.NewValue != null)
        element.PreviewMouseDown += OnPreviewMouseDown;
    }

    static void OnPreviewMouseDown(object sender, MouseButtonEventArgs e) {
      var element = (DependencyObject)sender;
      var button = GetByRightClick(element) ? MouseButton.Right : MouseButton.Left;
      if (e.ChangedButton != button || e.ClickCount != 2)
        return;
      GetDoubleClickObserver(element)?.OnDoubleClick();
      e.Handled = true;
    }
  }
}
