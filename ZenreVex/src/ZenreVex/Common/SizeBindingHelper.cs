/*
 * Exposes an element's rendered size as an attached Size value, so bindings can read ActualWidth
 * and ActualHeight as one property. Setting Enabled to true subscribes to Loaded and SizeChanged,
 * and both handlers write the current actual size into Size.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public class SizeBindingHelper
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(SizeBindingHelper), new PropertyMetadata(false, OnEnabledPropertyChanged));

        /// <summary>
        /// Only the switch to true does anything here.
        /// </summary>
        private static void OnEnabledPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var uie = (FrameworkElement) sender;
            if ((bool) e.NewValue)
            {
                uie.SizeChanged += SizeChanged;
                // Loaded writes the size once more when the element joins its tree, in addition to
                // every SizeChanged.
                uie.Loaded += Loaded;
            }
        }

        /// <summary>
        /// Holds 0 by 0, the default Size, until one of the handlers has run.
        /// </summary>
        public static readonly DependencyProperty SizeProperty =
            DependencyProperty.RegisterAttached("Size", typeof(Size), typeof(SizeBindingHelper), new PropertyMetadata(default(Size)));

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        public static Size GetSize(DependencyObject obj)
        {
            return (Size) obj.GetValue(SizeProperty);
        }

        public static void SetSize(DependencyObject obj, Size value)
        {
            obj.SetValue(SizeProperty, value);
        }

        private static void SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var uie = (FrameworkElement) sender;
            // Takes ActualWidth and ActualHeight from the element instead of from the event args,
            // the same source the Loaded handler uses.
            SetSize(uie, new Size(uie.ActualWidth, uie.ActualHeight));
        }

        private static void Loaded(object sender, RoutedEventArgs e)
        {
            var uie = (FrameworkElement) sender;
            SetSize(uie, new Size(uie.ActualWidth, uie.ActualHeight));
        }
    }
}
