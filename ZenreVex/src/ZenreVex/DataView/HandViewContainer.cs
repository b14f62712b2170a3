/*
 * Shows a HandView for the HandViewProps set on this control, creating it when the template is
 * applied or, failing that, on Loaded. No change callback is registered, so setting HandViewProps
 * afterwards does not rebuild the view.
 */
using System.Windows;
using System.Windows.Controls;
using HandModels;
using ZenreVex.DataView.Controls;

namespace ZenreVex.DataView
{
    public class HandViewContainer : ContentControl
    {
        public static readonly DependencyProperty HandViewPropsProperty =
            DependencyProperty.Register("HandViewProps", typeof(HandViewProps), typeof(HandViewContainer));

        public HandViewProps HandViewProps
        {
            get { return (HandViewProps) GetValue(HandViewPropsProperty); }
            set { SetValue(HandViewPropsProperty, value); }
        }

        public HandViewContainer()
        {
            Loaded += OnLoaded;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (HandViewProps?.Hand != null)
            {
                Content = new HandView(HandViewProps);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Skip if OnApplyTemplate already built a view; this only fills in when it could not.
            if (Content != null)
                return;
            if (HandViewProps?.Hand != null)
            {
                Content = new HandView(HandViewProps);
            }
        }
    }
}
