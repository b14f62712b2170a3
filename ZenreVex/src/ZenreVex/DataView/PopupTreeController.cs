/*
 * Makes an element open popup windows when the mouse hovers over it. It stores the popup factory
 * on the element, turns on hover tracking with an optional delay, routes hovers to PopupTreeHelper
 * and handles the mouse leaving the root element. One constructor serves UIElement and the other
 * FrameworkContentElement, two separate WPF branches. The extension method attaches a controller
 * and returns the element.
 */
using ZenreVex.Common;
using System;
using System.Windows;

namespace ZenreVex.DataView
{
    public class PopupTreeController
    {
        public PopupTreeController(UIElement el, Func<Window> getPopupWindowFunc, int mouseHoverDelayMs = 0)
        {
            PopupTreeHelper.SetCreatePopupFunc(el, getPopupWindowFunc);
            MouseHovering.SetEnable(el, true);
            MouseHovering.AddMouseHoverHandler(el, PopupTreeHelper.OnMouseHovered);
            // A delay of 0 leaves the MouseHovering delay unchanged.
            if (mouseHoverDelayMs != 0) MouseHovering.SetDelayMs(el, mouseHoverDelayMs);
            el.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
        }

        public PopupTreeController(FrameworkContentElement el, Func<Window> getPopupWindowFunc, int mouseHoverDelayMs = 0)
        {
            PopupTreeHelper.SetCreatePopupFunc(el, getPopupWindowFunc);
            MouseHovering.SetEnable(el, true);
            MouseHovering.AddMouseHoverHandler(el, PopupTreeHelper.OnMouseHovered);
            if (mouseHoverDelayMs != 0) MouseHovering.SetDelayMs(el, mouseHoverDelayMs);
            el.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
        }
    }

    public static class PopupTreeControllerExtensions
    {
        public static T AttachPopupTreeController<T>(this T item, Func<Window> getPopupWindowFunc, int mouseHoverDelayMs = 0) where T : UIElement
        {
            // The controller object is not kept. Its effect lives in the handlers and values it
            // set on the element.
            new PopupTreeController(item, getPopupWindowFunc, mouseHoverDelayMs);
            return item;
        }
    }
}
