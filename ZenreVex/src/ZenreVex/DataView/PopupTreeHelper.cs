using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Links hover popups into trees: a popup knows the element that opened it, the drawn cell under
    /// it and the guid of its tree; an element or window knows the popup it opened. Pinned popups
    /// stay open when their tree closes.
    /// </summary>
    public static class PopupTreeHelper
    {
        public static readonly DependencyProperty CreatePopupFuncProperty =
            DependencyProperty.RegisterAttached("CreatePopupFunc", typeof(Func<Window>), typeof(PopupTreeHelper));

        public static readonly DependencyProperty GuidProperty =
            DependencyProperty.RegisterAttached("Guid", typeof(Guid), typeof(PopupTreeHelper), new PropertyMetadata(Guid.Empty));

        public static readonly DependencyProperty ParentElementProperty =
            DependencyProperty.RegisterAttached("ParentElement", typeof(DependencyObject), typeof(PopupTreeHelper));

        public static readonly DependencyProperty ChildPopupWindowProperty =
            DependencyProperty.RegisterAttached("ChildPopupWindow", typeof(Window), typeof(PopupTreeHelper));

        public static readonly DependencyProperty ParentDrawnElementProperty =
            DependencyProperty.RegisterAttached("ParentDrawnElement", typeof(object), typeof(PopupTreeHelper));

        public static void SetCreatePopupFunc(DependencyObject element, Func<Window> createPopup) => element.SetValue(CreatePopupFuncProperty, createPopup);

        public static Guid GetGuid(Window popup) => (Guid)popup.GetValue(GuidProperty);

        /// <summary>
        /// The popup joins the tree of the popup window the parent element sits in; an element outside
        /// any popup starts a new tree.
        /// </summary>
        public static void SetGuid(DependencyObject parentElement, Window popup)
        {
            var guid = parentElement.FindParentWindow() is Window parentWindow ? GetGuid(parentWindow) : Guid.Empty;
            popup.SetValue(GuidProperty, guid != Guid.Empty ? guid : Guid.NewGuid());
        }

        public static DependencyObject GetParentElement(Window popup) => (DependencyObject)popup.GetValue(ParentElementProperty);

        public static void SetParentElement(Window popup, DependencyObject element) => popup.SetValue(ParentElementProperty, element);

        public static Window GetChildPopupWindow(DependencyObject parent) => (Window)parent.GetValue(ChildPopupWindowProperty);

        public static void SetChildPopupWindow(DependencyObject parent, Window popup) => parent.SetValue(ChildPopupWindowProperty, popup);

        public static object GetParentDrawnElement(Window popup) => popup.GetValue(ParentDrawnElementProperty);

        public static void SetParentDrawnElement(Window popup, object drawnElement) => popup.SetValue(ParentDrawnElementProperty, drawnElement);

        /// <summary>
        /// Opens the popup of the hovered element made by its CreatePopupFunc, closing the popups its
        /// window opened before.
        /// </summary>
        public static void OnMouseHovered(object sender, RoutedEventArgs e)
        {
            var element = (DependencyObject)sender;
            var createPopup = (Func<Window>)element.GetValue(CreatePopupFuncProperty);
            if (createPopup == null)
                return;

            CloseAllChildPopupsOfParentWindow(element);
            var popup = createPopup();
            if (popup == null)
                return;

            SetGuid(element, popup);
            SetParentElement(popup, element);
            SetChildPopupWindow(element, popup);
            var parentWindow = element.FindParentWindow();
            if (parentWindow != null)
                SetChildPopupWindow(parentWindow, popup);
            popup.Show();
        }

        /// <summary>
        /// Leaving the element that opened a popup closes that popup and its children, unless the
        /// pointer went into the popup.
        /// </summary>
        public static void OnMousLeaveRootElement(object sender, MouseEventArgs e)
        {
            var element = (DependencyObject)sender;
            element.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                var popup = GetChildPopupWindow(element);
                if (popup == null || popup.IsMouseOver)
                    return;
                element.ClearValue(ChildPopupWindowProperty);
                CloseWithChildren(popup);
            }));
        }

        public static void ClosePopupsTree(Guid guid)
        {
            if (guid == Guid.Empty || Application.Current == null)
                return;
            foreach (var window in Application.Current.Windows.OfType<Window>().Where(w => GetGuid(w) == guid && !PinableWindowHelper.GetIsPinned(w)).ToList())
                window.Close();
        }

        public static void CloseAllChildPopups(Window parentWindow)
        {
            var popup = GetChildPopupWindow(parentWindow);
            parentWindow.ClearValue(ChildPopupWindowProperty);
            CloseWithChildren(popup);
        }

        /// <summary>
        /// Closes the popups opened from the window the element sits in (or from the element itself
        /// when it is in no window).
        /// </summary>
        public static void CloseAllChildPopupsOfParentWindow(DependencyObject element)
        {
            var parentWindow = element.FindParentWindow();
            if (parentWindow != null)
                CloseAllChildPopups(parentWindow);
            var popup = GetChildPopupWindow(element);
            element.ClearValue(ChildPopupWindowProperty);
            CloseWithChildren(popup);
        }

        private static void CloseWithChildren(Window popup)
        {
            if (popup == null || PinableWindowHelper.GetIsPinned(popup))
                return;
            CloseAllChildPopups(popup);
            if (popup.IsLoaded)
                popup.Close();
        }
    }
}
