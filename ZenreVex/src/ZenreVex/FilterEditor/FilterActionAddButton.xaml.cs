/*
 * Drives an expand button that toggles a popup of ten option buttons with a staged opening
 * animation. Opening narrows and lowers the content grid, widens it, slides it up, then fades in
 * the title, the close button and the option buttons one after another. isDuringAnimation blocks
 * toggling until the last button has finished. Each stage checks Popup.IsOpen and stops if the
 * popup closed meanwhile, and closing resets opacities so the next opening starts hidden.
 */
using Common;
using MaterialBrataRo;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Interaction logic for FilterActionAddButton.xaml
    /// </summary>
    public partial class FilterActionAddButton
    {
        /// <summary>
        /// Each option button fades and slides for the duration, and each one starts one delay step
        /// after the previous one.
        /// </summary>
        private const int DefaultOpenAnimationDurationMs = 100;
        private const int DefaultOpenAnimationDelayMs = 50;

        private bool isDuringAnimation;

        public FilterActionAddButton()
        {
            InitializeComponent();

            // Starts invisible; OnPopupOpened makes it visible only after its children are hidden.
            Popup.Opacity = 0;
            Popup.Opened += OnPopupOpened;
            Popup.Closed += OnPopupClosed;
            // Passing true also delivers events already marked handled, so a left-button release
            // routed to the popup closes it, including one on an option button.
            Popup.AddHandler(MouseLeftButtonUpEvent, new RoutedEventHandler(CloseByOutPopup), true);
        }

        private void OnPopupClosed(object sender, EventArgs e)
        {
            // Hides the items so the next opening starts from transparent elements.
            SetOpacityChildItems(0);
        }

        private void SetOpacityChildItems(int opacity)
        {
            Popup.Opacity = opacity;
            TitleText.Opacity = opacity;
            CloseButton.Opacity = opacity;

            foreach (FrameworkElement button in ButtonsPanel.Children)
            {
                button.Opacity = 0;
            }
        }

        private void OnPopupOpened(object sender, EventArgs e)
        {
            isDuringAnimation = true;
            SetOpacityChildItems(0);
            Popup.Opacity = 1;
            // The content starts shifted down by the clipping border's height less 20 pixels, at
            // half width around its centre; a 200-pixel border gives a starting offset of 180.
            var translateTransform = new TranslateTransform(0, ClippingBorder.ActualHeight - 20);
            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(translateTransform);
            var scaleTransform = new ScaleTransform(0.5, 1) { CenterX = ContentGrid.ActualWidth / 2 };
            transformGroup.Children.Add(scaleTransform);
            ContentGrid.RenderTransform = transformGroup;

            var panelScaleAnimation = new System.Windows.Media.Animation.DoubleAnimation(1, TimeSpan.FromMilliseconds(50))
            {
                EasingFunction = new System.Windows.Media.Animation.ExponentialEase() { EasingMode = System.Windows.Media.Animation.EasingMode.EaseInOut }
            };
            // Stage two runs only after the 50 ms widening finishes; if the popup closed during
            // it, the flag is cleared so the button can toggle again.
            panelScaleAnimation.Completed += (o, args) =>
            {
                if (!Popup.IsOpen)
                {
                    isDuringAnimation = false;
                    return;
                }

                var panelTranslateAnimation = new System.Windows.Media.Animation.DoubleAnimation(0, TimeSpan.FromMilliseconds(100))
                {
                    EasingFunction = new System.Windows.Media.Animation.ExponentialEase() { EasingMode = System.Windows.Media.Animation.EasingMode.EaseInOut }
                };

                panelTranslateAnimation.Completed += (o1, args1) =>
                {
                    if (!Popup.IsOpen)
                    {
                        isDuringAnimation = false;
                        return;
                    }

                    // The final opacity is set from Popup.IsOpen, so an element stays hidden if
                    // the popup closed during its fade.
                    CloseButton.AnimateOpacity(1, 50, new System.Windows.Media.Animation.ExponentialEase() { EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut },
                    onCompleted: () => CloseButton.Opacity = Popup.IsOpen ? 1 : 0);

                    TitleText.AnimateOpacity(1, 50, new System.Windows.Media.Animation.ExponentialEase() { EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut },
                    onCompleted: () => TitleText.Opacity = Popup.IsOpen ? 1 : 0);

                    // Delays grow by 50 ms per button, so the first starts at 50 ms and the tenth
                    // at 500 ms. With 100 ms each, the sequence ends at 600 ms, when the tenth
                    // fade's Completed clears isDuringAnimation.
                    int delayAdd = DefaultOpenAnimationDelayMs;

                    int durationMs = DefaultOpenAnimationDurationMs;

                    AnimateButtonShowOpenAnimation(FirstOptionButton, durationMs, delayAdd);
                    AnimateButtonShowOpenAnimation(SecondOptionButton, durationMs, delayAdd += DefaultOpenAnimationDelayMs);
                    AnimateButtonShowOpenAnimation(ThirdOptionButton, durationMs, delayAdd += DefaultOpenAnimationDelayMs);
                    AnimateButtonShowOpenAnimation(FourthOptionButton, durationMs, delayAdd += DefaultOpenAnimationDelayMs);
                    AnimateButtonShowOpenAnimation(FifthOptionButton, durationMs, delayAdd += DefaultOpenAnimationDelayMs);
                    AnimateButtonShowOpenAnimation(SixthOptionButton, durationMs, delayAdd += DefaultOpenAnimationDelayMs);
                    AnimateButtonShowOpenAnimation(SeventhOptionButton, durationMs, delayAdd += DefaultOpenAnimationDelayMs);
                    AnimateButtonShowOpenAnimation(EighthOptionButton, durationMs, delayAdd += DefaultOpenAnimationDelayMs);
                    AnimateButtonShowOpenAnimation(NinthOptionButton, durationMs, delayAdd += DefaultOpenAnimationDelayMs);
                    AnimateButtonShowOpenAnimation(TenthOptionButton, durationMs, delayAdd += DefaultOpenAnimationDelayMs)
                        .Completed += (_, __) => isDuringAnimation = false;
                };

                translateTransform.BeginAnimation(TranslateTransform.YProperty, panelTranslateAnimation);
            };

            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, panelScaleAnimation);
        }

        private System.Windows.Media.Animation.DoubleAnimation AnimateButtonShowOpenAnimation(UIElement button, int duration, int delay)
        {
            // Replaces the button's RenderTransform so each opening starts from an offset of 0 and
            // moves the button 20 pixels up; this animation keeps its end value.
            var translateTransform = new TranslateTransform();
            button.RenderTransform = translateTransform;
            var buttonMoveAnimation = new System.Windows.Media.Animation.DoubleAnimation(0, -20, TimeSpan.FromMilliseconds(duration))
            {
                BeginTime = TimeSpan.FromMilliseconds(delay),
                EasingFunction = new System.Windows.Media.Animation.ExponentialEase() { EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut }
            };
            translateTransform.BeginAnimation(TranslateTransform.YProperty, buttonMoveAnimation);

            // FillBehavior.Stop drops the animated opacity when done, returning to the local value
            // of 0 set before opening, so the Completed handler writes the final local opacity.
            // The animation is returned so the caller can attach to its Completed event.
            var buttonShowAnimation = new System.Windows.Media.Animation.DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(duration), System.Windows.Media.Animation.FillBehavior.Stop)
            {
                BeginTime = TimeSpan.FromMilliseconds(delay)
            };

            buttonShowAnimation.Completed += (_, __) => button.Opacity = Popup.IsOpen ? 1 : 0;

            button.BeginAnimation(UIElement.OpacityProperty, buttonShowAnimation);
            return buttonShowAnimation;
        }

        private void OnExpandButtonPreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Toggles only when no opening sequence is running.
            if (!isDuringAnimation)
            {
                Popup.IsOpen = !Popup.IsOpen;
            }

        }

        private void ClosePopup(object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = false;
        }

        private void CloseByOutPopup(object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = false;
        }
    }
}
