using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Picks a color with the mouse: the hue on the strip at the right, saturation (left to right)
    /// and brightness (top to bottom) on the square. SelectingColorCompleted is raised when the mouse
    /// button is released after picking.
    /// </summary>
    public class ColorCanvas : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            nameof(SelectedColor), typeof(Color), typeof(ColorCanvas), new PropertyMetadata(Colors.White));

        private readonly Border hueSquare;
        private double hue;
        private double saturation;
        private double value = 1;

        public event Action SelectingColorCompleted = () => { };

        public ColorCanvas()
        {
            var whiteToHue = new LinearGradientBrush(Colors.White, Color.FromArgb(0, 255, 255, 255), 0);
            var toBlack = new LinearGradientBrush(Color.FromArgb(0, 0, 0, 0), Colors.Black, 90);

            hueSquare = new Border { Width = 200, Height = 200, Background = new SolidColorBrush(ColorHelper.ConvertHsvToRgb(0, 1, 1)) };
            var square = new Grid { Cursor = Cursors.Cross };
            square.Children.Add(hueSquare);
            square.Children.Add(new Rectangle { Fill = whiteToHue });
            square.Children.Add(new Rectangle { Fill = toBlack });
            AttachPicking(square, point =>
            {
                saturation = Clamp(point.X / square.ActualWidth);
                value = 1 - Clamp(point.Y / square.ActualHeight);
                UpdateSelectedColor();
            });

            var hueStrip = new Rectangle { Width = 20, Margin = new Thickness(8, 0, 0, 0), Fill = CreateHueBrush(), Cursor = Cursors.Hand };
            AttachPicking(hueStrip, point =>
            {
                hue = 360 * Clamp(point.Y / hueStrip.ActualHeight);
                hueSquare.Background = new SolidColorBrush(ColorHelper.ConvertHsvToRgb(hue, 1, 1));
                UpdateSelectedColor();
            });

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(square);
            panel.Children.Add(hueStrip);
            Content = panel;
        }

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        private void AttachPicking(FrameworkElement element, Action<Point> pick)
        {
            element.MouseLeftButtonDown += (sender, args) =>
            {
                element.CaptureMouse();
                pick(args.GetPosition(element));
            };
            element.MouseMove += (sender, args) =>
            {
                if (element.IsMouseCaptured)
                    pick(args.GetPosition(element));
            };
            element.MouseLeftButtonUp += (sender, args) =>
            {
                if (!element.IsMouseCaptured)
                    return;

                element.ReleaseMouseCapture();
                SelectingColorCompleted();
            };
        }

        private void UpdateSelectedColor()
        {
            SelectedColor = ColorHelper.ConvertHsvToRgb(hue, saturation, value);
        }

        private static double Clamp(double fraction) => Math.Max(0, Math.Min(1, double.IsNaN(fraction) ? 0 : fraction));

        /// <summary>
        /// The hues from top (0) to bottom (360), fully saturated and bright.
        /// </summary>
        private static LinearGradientBrush CreateHueBrush()
        {
            var brush = new LinearGradientBrush { StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1) };
            List<Color> colors = ColorHelper.GenerateHsvSpectrum();
            for (var i = 0; i < colors.Count; i++)
                brush.GradientStops.Add(new GradientStop(colors[i], colors.Count == 1 ? 0 : (double)i / (colors.Count - 1)));
            return brush;
        }
    }
}
