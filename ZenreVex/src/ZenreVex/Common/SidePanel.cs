/*
 * A ContentControl that collapses its content by sliding it sideways and rotating an arrow to
 * match. OnApplyTemplate looks up the content and arrow template parts, gives the content a
 * TranslateTransform and subscribes Loaded. OnLoaded creates the arrow's RotateTransform, so
 * AnimateCollapsing can run only after load; OnIsCollapsedChanged enforces this by checking
 * IsLoaded. Each change of IsCollapsed starts an animation, and its Completed handler fixes the
 * final offset, visibility and width. Arrow clicks toggle IsCollapsed only when no
 * SwitchIsCollapsedCommand is set at the moment the template is applied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ZenreVex.Common {
    public class SidePanel : ContentControl
    {
        /// <summary>
        /// The template must provide both parts as FrameworkElements. A missing part leaves its
        /// field null, and the next use of that field in OnApplyTemplate throws.
        /// </summary>
        private const string DownArrowPartName = "PART_DownArrow";
        private const string ContentPartName = "PART_Content";

        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register("IsCollapsed",
                typeof (bool), typeof (SidePanel), new PropertyMetadata(false, OnIsCollapsedChanged));

        /// <summary>
        /// Only LeftToRight and RightToLeft animate. For any other value, AngleByShouldBeActive
        /// throws NotSupportedException, and it is called from OnLoaded.
        /// </summary>
        public static readonly DependencyProperty CollapsingDirectionProperty =
            DependencyProperty.Register("CollapsingDirection",
                typeof(CollapsingDirections), typeof(SidePanel), new PropertyMetadata(CollapsingDirections.RightToLeft));

        /// <summary>
        /// The same duration, 300 ms by default, is used for the content slide and the arrow
        /// rotation.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationMsProperty =
            DependencyProperty.Register("AnimationDurationMs",
                typeof (int), typeof (SidePanel), new PropertyMetadata(300));

        /// <summary>
        /// This class never executes the command. A non-null value, read once in OnApplyTemplate,
        /// only prevents the built-in arrow-click toggle from being attached.
        /// </summary>
        public static readonly DependencyProperty SwitchIsCollapsedCommandProperty =
            DependencyProperty.Register("SwitchIsCollapsedCommand", 
                typeof(ICommand), typeof(SidePanel), new PropertyMetadata(null));

        public static readonly DependencyProperty IsCollapseDialogVisibleProperty =
            DependencyProperty.Register("IsCollapseDialogVisible",
                typeof (bool), typeof (SidePanel), new PropertyMetadata(true));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof (object), typeof (SidePanel), new PropertyMetadata(null));

        public bool IsCollapsed {
            get { return (bool) GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        public CollapsingDirections CollapsingDirection {
            get {
                return (CollapsingDirections) GetValue(CollapsingDirectionProperty);
            }
            set {
                SetValue(CollapsingDirectionProperty, value);
            }
        }

        public int AnimationDurationMs {
            get { return (int) GetValue(AnimationDurationMsProperty); }
            set { SetValue(AnimationDurationMsProperty, value); }
        }

        public ICommand SwitchIsCollapsedCommand {
            get { return (ICommand) GetValue(SwitchIsCollapsedCommandProperty); }
            set { SetValue(SwitchIsCollapsedCommandProperty, value); }
        }

        public bool IsCollapseDialogVisible {
            get { return (bool) GetValue(IsCollapseDialogVisibleProperty); }
            set { SetValue(IsCollapseDialogVisibleProperty, value); }
        }

        public object Header {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// One transform per panel is shared by every animation, so each new slide starts from
        /// wherever X currently is.
        /// </summary>
        private TranslateTransform _contentTransform = new TranslateTransform(0, 0);
        private FrameworkElement _content;
        private FrameworkElement _arrow;
        private RotateTransform _arrowTransform;

        private static void OnIsCollapsedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            var panel = sender as SidePanel;
            // Before Loaded, a change is not animated. An initially collapsed state is instead
            // applied directly in OnApplyTemplate.
            if (panel.IsLoaded) {
                panel.AnimateCollapsing((bool) e.NewValue);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _content = GetTemplateChild(ContentPartName) as FrameworkElement;
            _arrow = GetTemplateChild(DownArrowPartName) as FrameworkElement;

            Loaded += OnLoaded;

            if (SwitchIsCollapsedCommand == null) {
                _arrow.PreviewMouseUp += OnArrowMouseUp;
            }

            _content.RenderTransform = _contentTransform;

            // Starting collapsed skips the animation and jumps straight to its end state: the
            // content is hidden and offset by MaxWidth.
            if (IsCollapsed) {
                _content.Visibility = Visibility.Collapsed;
                _contentTransform.X = MaxWidth;
            }
        }

        public void AnimateCollapsing(bool shouldBecomeCollapsed) {
            //Collapsing
            if (shouldBecomeCollapsed)
            {
                if (CollapsingDirection == CollapsingDirections.LeftToRight ||
                    CollapsingDirection == CollapsingDirections.RightToLeft)
                {
                    // Fixing Width to the current rendered width stops the content from reflowing
                    // while it slides. OnContentExpandedCompleted returns it to automatic sizing.
                    _content.Width = _content.ActualWidth;

                    // Both directions slide toward positive X by MaxWidth. The direction changes
                    // only the arrow angles.
                    var animation = new DoubleAnimation(MaxWidth, TimeSpan.FromMilliseconds(AnimationDurationMs)) {
                        EasingFunction = new ExponentialEase {EasingMode = EasingMode.EaseInOut}
                    };
                    animation.Completed += OnContentCollapsedCompleted;
                    // BeginAnimation replaces any running X animation, so toggling during a slide
                    // reverses from the current offset.
                    _contentTransform.BeginAnimation(TranslateTransform.XProperty, animation);

                    AnimateArrow(true);
                }
            }
            //Expanding
            else
            {
                // The content is made visible before sliding back from MaxWidth to 0, so it is
                // visible throughout the slide.
                _content.Visibility = Visibility.Visible;
                if (CollapsingDirection == CollapsingDirections.LeftToRight ||
                    CollapsingDirection == CollapsingDirections.RightToLeft)
                {
                    var animation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(AnimationDurationMs)) {
                        EasingFunction = new ExponentialEase {EasingMode = EasingMode.EaseInOut}
                    };
                    animation.Completed += OnContentExpandedCompleted;
                    _contentTransform.BeginAnimation(TranslateTransform.XProperty, animation);

                    AnimateArrow(false);
                }

            }
        }

        /// <summary>
        /// With RightToLeft, true gives 270 degrees and false gives 90; LeftToRight swaps them.
        /// Callers pass true for the collapsed state, so a collapsed RightToLeft panel points its
        /// arrow at 270.
        /// </summary>
        private double AngleByShouldBeActive(bool shouldBeActive) {
            if (CollapsingDirection == CollapsingDirections.RightToLeft) {
                return shouldBeActive ? +270 : +90;
            }
            
            if (CollapsingDirection == CollapsingDirections.LeftToRight)
            {
                return shouldBeActive ? +90 : +270;
            }

            throw new NotSupportedException();
        }

        private void AnimateArrow(bool shouldBeExpanded) {
            var animation = new DoubleAnimation(AngleByShouldBeActive(shouldBeExpanded),
                TimeSpan.FromMilliseconds(AnimationDurationMs)) {
                EasingFunction = new ExponentialEase {EasingMode = EasingMode.EaseInOut}
            };
            // This needs _arrowTransform, which OnLoaded creates, and is why AnimateCollapsing
            // must not run before load.
            _arrowTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            // The rotation pivots on the arrow's centre as measured at load, and the starting
            // angle matches IsCollapsed so no rotation plays on first display. A later resize of
            // the arrow does not move the pivot.
            _arrowTransform = new RotateTransform(AngleByShouldBeActive(IsCollapsed),
                _arrow.ActualWidth / 2,
                _arrow.ActualHeight / 2);
            _arrow.RenderTransform = _arrowTransform;
        }

        private void OnArrowMouseUp(object sender, MouseButtonEventArgs e) {
            // Toggling the property goes through OnIsCollapsedChanged, so the click animates only
            // once the panel is loaded.
            IsCollapsed = !IsCollapsed;
        }

        private void OnContentCollapsedCompleted(object sender, EventArgs e) {
            // The end offset is stored as X's base value, and the content is collapsed so it no
            // longer takes layout space.
            _contentTransform.X = MaxWidth;
            _content.Visibility = Visibility.Collapsed;
        }

        private void OnContentExpandedCompleted(object sender, EventArgs e) {
            _contentTransform.X = 0;
            // NaN restores automatic width, undoing the fixed width set when collapsing began.
            _content.Width = double.NaN;
        }
    }
}
