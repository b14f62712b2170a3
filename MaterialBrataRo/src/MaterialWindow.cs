using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MaterialBrataRo
{
    /// <summary>
    /// Borderless window with its own title bar and a drop shadow around it. The close button raises
    /// OnCloseButtonClick when someone handles it (the handler decides whether to close), and closes
    /// the window otherwise.
    /// </summary>
    public class MaterialWindow : Window
    {
        /// <summary>
        /// Space the shadow takes on each side of the window's visible frame.
        /// </summary>
        public const double ShadowMarginShift = 8;

        static MaterialWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaterialWindow), new FrameworkPropertyMetadata(typeof(MaterialWindow)));
        }

        public event Action OnCloseButtonClick;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (GetTemplateChild("PART_ShadowBorder") is FrameworkElement shadowBorder)
                shadowBorder.Margin = new Thickness(ShadowMarginShift);

            if (GetTemplateChild("PART_TitleBar") is UIElement titleBar)
                titleBar.MouseLeftButtonDown += OnTitleBarMouseLeftButtonDown;

            if (GetTemplateChild("PART_MinimizeButton") is ButtonBase minimizeButton)
                minimizeButton.Click += (s, e) => WindowState = WindowState.Minimized;

            if (GetTemplateChild("PART_CloseButton") is ButtonBase closeButton)
                closeButton.Click += (s, e) =>
                {
                    if (OnCloseButtonClick != null)
                        OnCloseButtonClick();
                    else
                        Close();
                };
        }

        private void OnTitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2 && (ResizeMode == ResizeMode.CanResize || ResizeMode == ResizeMode.CanResizeWithGrip))
                WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            else
                DragMove();
        }
    }
}
