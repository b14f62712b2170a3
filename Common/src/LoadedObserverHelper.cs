/*
 * Attached Observer property that calls OnLoaded on its ILoadedObserver once the element is
 * loaded: at once if it already is, otherwise from the Loaded event.
 */
using System.Windows;

namespace Common {
  public static class LoadedObserverHelper {
    public static readonly DependencyProperty ObserverProperty =
      DependencyProperty.RegisterAttached("Observer", typeof(ILoadedObserver), typeof(LoadedObserverHelper),
        new PropertyMetadata(null,
          OnObserverChanged));

    public static ILoadedObserver GetObserver(DependencyObject obj) {
      return (ILoadedObserver)obj.GetValue(ObserverProperty);
    }

    public static void SetObserver(DependencyObject obj, ILoadedObserver value) {
      obj.SetValue(ObserverProperty, value);
    }

    static void OnObserverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      if (e.NewValue != null) {
        var el = (FrameworkElement)d;
        // Loaded can fire again when the element is added back to the tree, and the handler reads
        // the current observer each time.
        if (el.IsLoaded)
          GetObserver(el).OnLoaded();
        else
          el.Loaded += (s, e1) => { GetObserver(el).OnLoaded(); };
      }
    }
  }
}
