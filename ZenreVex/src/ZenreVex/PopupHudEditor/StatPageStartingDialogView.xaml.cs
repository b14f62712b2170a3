/*
 * Code-behind for a dialog popup that plays a chain of animations when it opens. The content first
 * widens from half width, then slides up into place. The header and close button then fade in, and
 * five buttons slide in and fade in one after another. _popupIsOpened stays true while the chain
 * runs, and the edit button ignores clicks until it ends. Releasing the mouse anywhere in the
 * popup, or clicking the other button, closes it, and closing resets every part to transparent.
 */
using Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for StatPageStartingDialogView.xaml
    /// </summary>
    public partial class StatPageStartingDialogView : UserControl
    {
        /// <summary>
        /// Milliseconds: the widening step takes half of this (75 ms), and the slide and each
        /// button step take the full 150.
        /// </summary>
        const int animationTime = 150;
        /// <summary>
        /// Delay between button starts after the slide ends: 75, 175, 275, 375 and 475 ms for the
        /// five buttons.
        /// </summary>
        const int animationBetweenTime = 100;

        /// <summary>
        /// Set when the popup opens. It is cleared when the last button finishes fading in, or when
        /// a step ends with the popup already closed.
        /// </summary>
        bool _popupIsOpened;

        public StatPageStartingDialogView()
        {
            // Assigned before InitializeComponent, so the value exists while the XAML is loaded.
            CreateTableCommandParameter = new CreateTableCommandParameter(0, 0, 16, 12);
            InitializeComponent();            

            // Starts transparent so nothing shows before Popup_Opened runs.
            DialogPopup.Opacity = 0;
            DialogPopup.Opened += Popup_Opened;
            DialogPopup.Closed += Popup_Closed;
            // handledEventsToo is true, so a mouse-up closes the popup even when a button inside
            // it handled the event.
            DialogPopup.AddHandler(UIElement.MouseLeftButtonUpEvent, new RoutedEventHandler(popup_MouseLeftButtonUp), true);
        }

        private CreateTableCommandParameter _CreateTableCommandParameter;

        /// <summary>
        /// Plain CLR property without change notification, so a new value assigned after load is
        /// not pushed to bindings.
        /// </summary>
        public CreateTableCommandParameter CreateTableCommandParameter
        {
            get { return _CreateTableCommandParameter; }
            set { _CreateTableCommandParameter = value; }
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            // Resetting to 0 means the next opening starts with every part hidden.
            PopupOpacity(0);
        }

        private void PopupOpacity(int opacity)
        {
            DialogPopup.Opacity = opacity;
            HeaderText.Opacity = opacity;
            ClosePopupButton.Opacity = opacity;
            PrimaryButton.Opacity = opacity;
            QuaternaryButton.Opacity = opacity;
            SecondaryButton.Opacity = opacity;
            TertiaryButton.Opacity = opacity;
            QuaternaryButton.Opacity = opacity;
            QuinaryButton.Opacity = opacity;
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            _popupIsOpened = true;

            // Children are hidden but the popup itself is shown, so only the content frame is
            // visible during the first steps.
            PopupOpacity(0);

            DialogPopup.Opacity = 1;

            // Content starts lower by the clipping frame height minus 20; a frame 200 high starts
            // the content 180 down.
            TranslateTransform translateTransform = new TranslateTransform(0, ClippingFrame.ActualHeight - 20);

            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(translateTransform);
            // Starts at half width, scaled about the horizontal centre.
            ScaleTransform scaleTransform = new ScaleTransform(0.5, 1) { CenterX = ContentGrid.ActualWidth / 2 };
            transformGroup.Children.Add(scaleTransform);

            ContentGrid.RenderTransform = transformGroup;

            DoubleAnimation animation = new DoubleAnimation(1, TimeSpan.FromMilliseconds(animationTime / 2)) { EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseInOut } };
            animation.Completed += delegate
            {
                // If the popup closed during the widening step, the chain stops here and the flag
                // is cleared.
                if (!DialogPopup.IsOpen)
                    _popupIsOpened = false;
                else
                {
                    DoubleAnimation slideAnimation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(animationTime)) { EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseInOut } };
                    slideAnimation.Completed += delegate
                    {
                        if (!DialogPopup.IsOpen)
                            _popupIsOpened = false;
                        else
                        {
                            // FillBehavior.Stop drops the animated value when the fade ends, so
                            // the handler sets the final opacity: 1 if still open, otherwise 0.
                            ClosePopupButton.AnimateOpacity(1, animationTime / 2, new ExponentialEase() { EasingMode = EasingMode.EaseOut }, FillBehavior.Stop, delegate { ClosePopupButton.Opacity = DialogPopup.IsOpen ? 1 : 0; });
                            HeaderText.AnimateOpacity(1, animationTime / 2, new ExponentialEase() { EasingMode = EasingMode.EaseOut }, FillBehavior.Stop, delegate { HeaderText.Opacity = DialogPopup.IsOpen ? 1 : 0; });

                            AnimateButton(PrimaryButton, animationTime, animationTime / 2);
                            AnimateButton(SecondaryButton, animationTime, animationTime / 2 + animationBetweenTime);
                            AnimateButton(TertiaryButton, animationTime, animationTime / 2 + animationBetweenTime * 2);
                            AnimateButton(QuaternaryButton, animationTime, animationTime / 2 + animationBetweenTime * 3);

                            // This button starts last, at 475 ms, and ends at 625 ms after the
                            // slide, so its completion marks the end of the chain.
                            DoubleAnimation animationButtonPreflopDiagram = AnimateButton(QuinaryButton, animationTime, animationTime / 2 + animationBetweenTime * 4);
                            animationButtonPreflopDiagram.Completed += delegate
                            {
                                _popupIsOpened = false;
                            };
                        }
                    };

                    // The slide only begins after the widening step completes.
                    translateTransform.BeginAnimation(TranslateTransform.YProperty, slideAnimation);
                }
            };

            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
        }

        /// <summary>
        /// The parameters hide the class constants: the second is the duration and the third the
        /// start delay. It returns the fade so the caller can attach to its completion.
        /// </summary>
        private DoubleAnimation AnimateButton(UIElement uiElement, int animationTime, int animationBetweenTime)
        {
            TranslateTransform translateTransform = new TranslateTransform();
            uiElement.RenderTransform = translateTransform;

            // Slides from 60 px left to 0 and keeps the final value, since the default fill
            // behaviour is HoldEnd.
            DoubleAnimation doubleAnimation = new DoubleAnimation(-60, 0, TimeSpan.FromMilliseconds(animationTime));
            doubleAnimation.BeginTime = TimeSpan.FromMilliseconds(animationBetweenTime);
            doubleAnimation.EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut };
            translateTransform.BeginAnimation(TranslateTransform.XProperty, doubleAnimation);

            // The fade uses Stop, so the Completed handler below sets the element's opacity after
            // the animation is removed.
            DoubleAnimation doubleAnimation1 = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(animationTime), FillBehavior.Stop);
            doubleAnimation1.Completed += delegate
            {
                uiElement.Opacity = DialogPopup.IsOpen ? 1 : 0;
            };
            doubleAnimation1.BeginTime = TimeSpan.FromMilliseconds(animationBetweenTime);
            doubleAnimation.EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut };
            uiElement.BeginAnimation(OpacityProperty, doubleAnimation1);

            return doubleAnimation1;
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while the opening chain runs; otherwise the popup toggles between
            // open and closed.
            if (!_popupIsOpened)
                DialogPopup.IsOpen = !DialogPopup.IsOpen;
        }

        private void buttonABC_Click(object sender, RoutedEventArgs e)
        {
            DialogPopup.IsOpen = false;
        }

        private void popup_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            DialogPopup.IsOpen = false;
        }
    }
}
