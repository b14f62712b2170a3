/*
 * Attached properties and fluent extension methods that make windows close on mouse clicks and
 * make buttons close their parent window. Setting CloseOnRightClick to true on a Window hooks
 * MouseRightButtonUp to Close. CloseParentWindowOnClick on a Button hooks Click to close the
 * window returned by FindParentWindow. The To... extension methods attach handlers directly in
 * code, optionally gated by a condition, and return the window for chaining. CloseAfterNote is
 * only stored here and has no handler in this class.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Common {
  public static class WindowAttachedProperties {
    public static readonly DependencyProperty CloseOnRightClickProperty =
      DependencyProperty.RegisterAttached("CloseOnRightClick", typeof(bool), typeof(WindowAttachedProperties),
        new PropertyMetadata(false, OnCloseOnRightClickChanged));

    public static bool GetCloseOnRightClick(DependencyObject obj) {
      return (bool)obj.GetValue(CloseOnRightClickProperty);
    }

    public static void SetCloseOnRightClick(DependencyObject obj, bool value) {
      obj.SetValue(CloseOnRightClickProperty, value);
    }

    public static readonly DependencyProperty CloseParentWindowOnClickProperty =
      DependencyProperty.RegisterAttached("CloseParentWindowOnClick", typeof(bool),
        typeof(WindowAttachedProperties), new PropertyMetadata(false,
          OnCloseParentWindowOnClickChanged));

    public static bool GetCloseParentWindowOnClick(DependencyObject obj) {
      return (bool)obj.GetValue(CloseParentWindowOnClickProperty);
    }

    public static void SetCloseParentWindowOnClick(DependencyObject obj, bool value) {
      obj.SetValue(CloseParentWindowOnClickProperty, value);
    }

    public static readonly DependencyProperty CloseAfterNoteProperty =
      DependencyProperty.RegisterAttached("CloseAfterNote", typeof(bool), typeof(WindowAttachedProperties),
        new PropertyMetadata(false));

    public static bool GetCloseAfterNote(DependencyObject obj) {
      return (bool)obj.GetValue(CloseAfterNoteProperty);
    }

    public static void SetCloseAfterNote(DependencyObject obj, bool value) {
      obj.SetValue(CloseAfterNoteProperty, value);
    }

    static void OnCloseParentWindowOnClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      // The cast requires a Button; setting this property on any other element throws
      // InvalidCastException.
      var but = (Button)d;
      if ((bool)e.NewValue && e.NewValue != e.OldValue)
        but.Click += (s, e1) => { but.FindParentWindow()?.Close(); };
    }

    static void OnCloseOnRightClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      // Setting the value back to false does not remove a handler that was already added.
      if ((bool)e.NewValue) {
        var wnd = (Window)d;
        wnd.MouseRightButtonUp += (s, e1) => wnd.Close();
      }
    }

    public static T SetToCloseOnRightClick<T>(this T wnd, bool value = true) where T : Window {
      SetCloseOnRightClick(wnd, value);
      return wnd;
    }

    /// <summary>
    /// Closes the window on any left button release over it, with no condition to check.
    /// </summary>
    public static T ToCloseOnLeftMouseUp<T>(this T wnd, bool value) where T : Window {
      if (value)
        wnd.MouseLeftButtonUp += (s, e) => wnd.Close();
      return wnd;
    }

    /// <summary>
    /// The condition is evaluated when the click happens, so it can reflect state that changes
    /// after the window is built; a null condition always closes.
    /// </summary>
    public static T ToCloseOnLeftClick<T>(this T wnd, bool value = true, Func<bool> condition = null)
      where T : Window {
      if (value)
        wnd.OnMouseLeftClick(_ => {
          if (condition == null || condition())
            wnd.Close();
        });
      return wnd;
    }

    public static T ToCloseOnRightClick<T>(this T wnd, bool value = true, Func<bool> condition = null)
      where T : Window {
      if (value)
        wnd.OnMouseRightClick(_ => {
          if (condition == null || condition())
            wnd.Close();
        });
      return wnd;
    }

    public static T ToCloseAfterNote<T>(this T wnd, bool value = true) where T : Window {
      SetCloseAfterNote(wnd, value);
      return wnd;
    }
  }
}
