using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Raises MouseHover on an element (UIElement or ContentElement) once the pointer has stayed on
    /// it for DelayMs; zero keeps the system hover time.
    /// </summary>
    public static class MouseHovering
    {
        public static readonly RoutedEvent MouseHoverEvent =
            EventManager.RegisterRoutedEvent("MouseHover", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(MouseHovering));

        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(MouseHovering), new PropertyMetadata(false, OnEnableChanged));

        public static readonly DependencyProperty DelayMsProperty =
            DependencyProperty.RegisterAttached("DelayMs", typeof(int), typeof(MouseHovering), new PropertyMetadata(0));

        private static readonly DependencyProperty TimerProperty =
            DependencyProperty.RegisterAttached("Timer", typeof(DispatcherTimer), typeof(MouseHovering));

        public static void SetEnable(DependencyObject element, bool value) => element.SetValue(EnableProperty, value);

        public static void SetDelayMs(DependencyObject element, int value) => element.SetValue(DelayMsProperty, value);

        public static void AddMouseHoverHandler(DependencyObject element, RoutedEventHandler handler)
        {
            if (element is UIElement uiElement)
                uiElement.AddHandler(MouseHoverEvent, handler);
            else if (element is ContentElement contentElement)
                contentElement.AddHandler(MouseHoverEvent, handler);
        }

        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is IInputElement input))
                return;
            input.MouseEnter -= OnMouseEnter;
            input.MouseLeave -= OnMouseLeave;
            StopTimer(d);
            if ((bool)e.NewValue)
            {
                input.MouseEnter += OnMouseEnter;
                input.MouseLeave += OnMouseLeave;
            }
        }

        private static void OnMouseEnter(object sender, MouseEventArgs e)
        {
            var element = (DependencyObject)sender;
            StopTimer(element);
            var delayMs = (int)element.GetValue(DelayMsProperty);
            var timer = new DispatcherTimer { Interval = delayMs > 0 ? TimeSpan.FromMilliseconds(delayMs) : SystemParameters.MouseHoverTime };
            timer.Tick += (s, _) =>
            {
                StopTimer(element);
                ((IInputElement)element).RaiseEvent(new RoutedEventArgs(MouseHoverEvent, element));
            };
            element.SetValue(TimerProperty, timer);
            timer.Start();
        }

        private static void OnMouseLeave(object sender, MouseEventArgs e) => StopTimer((DependencyObject)sender);

        private static void StopTimer(DependencyObject element)
        {
            (element.GetValue(TimerProperty) as DispatcherTimer)?.Stop();
            element.ClearValue(TimerProperty);
        }
    }
}
