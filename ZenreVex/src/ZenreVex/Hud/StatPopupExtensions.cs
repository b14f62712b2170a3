using System.Windows;
using ZenreVex.Config;
using ZenreVex.DataView;

namespace ZenreVex.Hud
{
    public static class StatPopupExtensions
    {
        /// <summary>
        /// Opens the stat's popup from the element, unless popups are disabled for the HUD.
        /// </summary>
        public static T WithPopup<T>(this T element, StatPopup popup) where T : FrameworkElement
        {
            if (popup.Context.IsReadOnly && ConfigHudGeneral.I.DisablePopups)
                return element;

            if (!popup.ShowOnClick)
            {
                _ = new PopupTreeController(element, popup.CreateWindow, popup.HoverDelayMs);
                return element;
            }

            element.MouseLeftButtonDown += (sender, args) =>
            {
                var window = popup.CreateWindow();
                if (window == null)
                    return;
                window.Show();
                args.Handled = true;
            };
            return element;
        }
    }
}
