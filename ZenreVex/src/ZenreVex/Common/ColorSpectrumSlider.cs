/*
 * A Slider that turns its Value into a hue: each value change converts hue 360 minus Value, at
 * full saturation and value, to an RGB Color and stores it in SelectedColor. When the template is
 * applied, its PART_SpectrumDisplay rectangle is filled with a top-to-bottom gradient of the
 * colors from ColorHelper.GenerateHsvSpectrum. SelectedColor is then synced with the current
 * Value.
 */
using Common;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZenreVex.Common
{
    [TemplatePart(Name = PART_SpectrumDisplay, Type = typeof(Rectangle))]
    public class ColorSpectrumSlider : Slider
    {
        private const string PART_SpectrumDisplay = "PART_SpectrumDisplay";
        private Rectangle _spectrumDisplay;
        private LinearGradientBrush _spectrumBrush;

        public static readonly DependencyProperty SelectedColorProperty =
                               DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorSpectrumSlider), new PropertyMetadata(Colors.Transparent));

        static ColorSpectrumSlider()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorSpectrumSlider), new FrameworkPropertyMetadata(typeof(ColorSpectrumSlider)));
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must provide a Rectangle named PART_SpectrumDisplay, because
            // CreateSpectrum sets its Fill.
            _spectrumDisplay = (Rectangle)GetTemplateChild(PART_SpectrumDisplay);

            CreateSpectrum();
            // Runs the conversion once for the current Value, because OnValueChanged is not raised
            // for a Value that never changed, and SelectedColor would otherwise stay at its
            // Transparent default.
            OnValueChanged(double.NaN, Value);
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);

            // The hue is mirrored: Value 0 gives hue 360 and Value 120 gives hue 240.
            Color color = ColorHelper.ConvertHsvToRgb(360.0 - newValue, 1, 1);
            SelectedColor = color;
        }

        private void CreateSpectrum()
        {
            //HSV Spectrum for Hue (fully saturated and bright)
            _spectrumBrush = new LinearGradientBrush();
            _spectrumBrush.StartPoint = new Point(0.5, 0);
            _spectrumBrush.EndPoint = new Point(0.5, 1);
            _spectrumBrush.ColorInterpolationMode = ColorInterpolationMode.SRgbLinearInterpolation;

            List<Color> brushColors = ColorHelper.GenerateHsvSpectrum();
            // Each color gets an equal share of the gradient. With 7 colors the stops fall at 0,
            // 1/7, ..., 6/7, so the last stop ends short of 1, and the line after the loop moves
            // it to 1.
            double stopIncrement = (double)1 / brushColors.Count;

            //Build brush stops
            int i;
            for (i = 0; i < brushColors.Count; i++)
            {
                _spectrumBrush.GradientStops.Add(new GradientStop(brushColors[i], i * stopIncrement));
            }

            //Make sure the last stop is at the very end of the spectrum
            _spectrumBrush.GradientStops[i - 1].Offset = 1;

            _spectrumDisplay.Fill = _spectrumBrush;
        }
    }
}
