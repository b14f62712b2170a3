/*
 * Window used for popups. The constructor hands the offsets dx and dy (5 by default) to
 * SetToOpenNearMouseToFitMonitor and turns on SetAdjustPositionToFitMonitor. The two factories
 * only set Content, and OnApplyTemplate wires the template's close button to Close. Neither
 * dependency property is read inside this class.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Common;
namespace ZenreVex.Common
{
    public class PopupWindow : Window
    {
        /// <summary>
        /// Registered without metadata, so the brush is null until a style or caller sets it.
        /// </summary>
        public static readonly DependencyProperty TitleHoveredElementsBackgroundBrushProperty =
            DependencyProperty.Register("TitleHoveredElementsBackgroundBrush", typeof(Brush), typeof(PopupWindow));

        public Brush TitleHoveredElementsBackgroundBrush
        {
            get => (Brush)GetValue(TitleHoveredElementsBackgroundBrushProperty);
            set => SetValue(TitleHoveredElementsBackgroundBrushProperty, value);
        }

        public static readonly DependencyProperty EnableRootScrollViewerProperty =
            DependencyProperty.Register("EnableRootScrollViewer", typeof(bool), typeof(PopupWindow), new PropertyMetadata(true));

        public bool EnableRootScrollViewer
        {
            get => (bool)GetValue(EnableRootScrollViewerProperty);
            set => SetValue(EnableRootScrollViewerProperty, value);
        }
        
        /// <summary>
        /// Same as Create, but with EnableRootScrollViewer false instead of its default true.
        /// </summary>
        public static PopupWindow CreateHandsListPopup(UIElement handListView)
        {
            return new PopupWindow{Content = handListView, EnableRootScrollViewer = false};
        }

        public static PopupWindow Create(UIElement content)
        {
            return new PopupWindow{Content = content};
        }
        
        public PopupWindow(double dx = 5d, double dy = 5d)
        {
            this.SetToOpenNearMouseToFitMonitor(dx, dy);
            this.SetAdjustPositionToFitMonitor(true);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Subscribe on the close button click event of the control template of the window
            DependencyObject closeButton = GetTemplateChild("PART_CloseButton");
            // A template without a PART_CloseButton part simply gets no close handler.
            if (closeButton is not null)
            {
                closeButton.Cast<Button>().Click += (s, e) => Close();
            }
        }
    }
}
