/*
 * Shows a text message as a wrapped, at most 350-wide TextBlock inside a colored border, anchored
 * top-left. The default is white 14pt text on a red background. GetRootView builds the element,
 * UpdateRootView refreshes an existing one, and table resizes reapply a margin taken from the HUD
 * gap settings.
 */
using System.Windows;
using System.Windows.Controls;
using h2ncoreNet;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud.Controls;
using HandModels;
using Common;

namespace ZenreVex.DataView
{
    public class MessageViewLogical : FrameworkElementLogical, IHaveTableSizeChangedHandler
    {
        private readonly string _message;
        private readonly FontOptions _fontOptions;
        private readonly string _backgroundColor;

        public MessageViewLogical(string message, FontOptions fontOptions = null, string background = null)
        {
            _message = message;
            _fontOptions = fontOptions ?? new FontOptions("white", 14, false, false);
            _backgroundColor = background ?? "#D81A1A";

            AlignTopLeft();
        }

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            // Expects the Border built by GetRootView, with a TextBlock child; any other element
            // makes these casts throw.
            Border border = (Border) rootView;
            TextBlock textBlock = (TextBlock) border.Child;

            textBlock.Text = _message;
            border.Background = _backgroundColor.ToBrush();
            textBlock.WithFontOptions(_fontOptions);

            return border;
        }

        public override FrameworkElement GetRootView()
        {
            return new TextBlock
                {
                    Text = _message,
                    TextWrapping = TextWrapping.Wrap,
                    MaxWidth = 350
                }
                .WithFontOptions(_fontOptions)
                .WithMargin(8d, 4, 8d, 4)
                .PackIntoBorder(_backgroundColor, 3d);
        }

        public override string ToString()
        {
            return $"[{_message}]";
        }

        public void OnTableSizeChanged(ScaledArea hudArea)
        {
            // Runs on every table resize, so the offset follows the current ConfigHudGeneral gap
            // values.
            WithMargin(ConfigHudGeneral.I.HudAreaGapY, ConfigHudGeneral.I.HudAreaGapX, 0, 0);
        }
    }
}
