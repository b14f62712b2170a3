/*
 * Builds the WPF element for a badge. A text badge becomes a bordered TextBlock using the badge's
 * font, background and border. An image badge becomes a square border of the configured badge size
 * that holds the cached image. DisplayTooltip decides whether the badge name is set as the
 * tooltip.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZenreVex.DataView
{
    public class BadgeViewLogical : FrameworkElementLogical
    {
        public static ImageCache ImageCache = Workflow.Get<ImageCache>();

        private readonly Badge badge;

        public bool DisplayTooltip = true;

        public BadgeViewLogical(Badge badge)
        {
            this.badge = badge;
        }

        public override FrameworkElement GetRootView()
        {
            // Text badges get no fixed height or width, so they take the size of their text.
            if (badge.IsText)
            {
                return new Border
                {
                    Child = new TextBlock { Text = badge.Text }.WithFontOptions(badge.FontOptions),
                    Background = badge.Background.ToBrush(),
                    ToolTip = DisplayTooltip ? badge.Name : null
                }.WithBorderOptions(badge.Border);
            }

            var root = new Border().WithBorderOptions(badge.Border);
            root.Height = ConfigDataViewGeneral.Instance.BadgesSize;
            root.Width = ConfigDataViewGeneral.Instance.BadgesSize;
            // With no file name, or no file at ImageFilePath, the border is left empty but still
            // draws its background and border.
            var child = badge.ImageFileName == null || !File.Exists(badge.ImageFilePath) ? null : new Image() { Source = ImageCache.GetImage(badge.ImageFilePath) };
            root.Child = child;
            root.Background = badge.Background.ToBrush();
            if (DisplayTooltip)
                root.ToolTip = badge.Name;
            return root;
        }

        public override string ToString() => $"[B: {badge?.Name}]";
    }
}
