/*
 * Extends the WPF TabControl with a template rectangle that marks the selected tab, a
 * slide-and-fade transition when the selected content changes, and a grow-in animation for newly
 * generated tabs. OnApplyTemplate finds the marker, OnLoaded hooks the SelectionChanged event and
 * snaps the marker into place, and later selection changes animate the marker's margin and width
 * (or height) to the selected container's layout slot. The OnSelectionChanged override delays the
 * base call until the old content has faded and slid out, then slides the new content in from the
 * opposite side. _prevSelectedIndex is the shared state that picks the slide direction. MoveItem,
 * ShiftSelectionMarker and SetSelectionMarkerMargin let callers reorder tabs and move the marker
 * directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace MaterialBrataRo
{
    public class MaterialTabControl : TabControl, IMaterialItemsControl
    {
        /// <summary>
        /// Duration of the selection marker's margin and size animations, default 300 ms; the
        /// content transition uses its own fixed timings instead.
        /// </summary>
        public static readonly DependencyProperty SelectionSwitchAnimDurationMsProperty =
            DependencyProperty.Register(
                nameof(SelectionSwitchAnimDurationMs),
                typeof(int),
                typeof(MaterialTabControl),
                new PropertyMetadata(defaultValue: 300));

        public static readonly DependencyProperty SelectionMarkerBrushProperty =
            DependencyProperty.Register(
                "SelectionMarkerBrush",
                typeof(Brush),
                typeof(MaterialTabControl),
                new(defaultValue: Brushes.LightGray));

        /// <summary>
        /// When false, the OnSelectionChanged override calls the base class directly, so content is
        /// swapped at once with no slide or fade.
        /// </summary>
        public static readonly DependencyProperty IsContentSwitchAnimatedProperty =
                DependencyProperty.Register(
                    nameof(IsContentSwitchAnimated),
                    typeof(bool),
                    typeof(MaterialTabControl),
                    new(defaultValue: true));

        public static readonly DependencyProperty HeaderBackgroundBrushProperty =
            DependencyProperty.Register(
                nameof(HeaderBackgroundBrush),
                typeof(Brush),
                typeof(MaterialTabControl));

        public static readonly DependencyProperty ContentBackgroundBrushProperty =
            DependencyProperty.Register(
                nameof(ContentBackgroundBrush),
                typeof(Brush),
                typeof(MaterialTabControl));

        public static readonly DependencyProperty HeaderSeparatorBrushProperty =
            DependencyProperty.Register(
                nameof(HeaderSeparatorBrush),
                typeof(Brush),
                typeof(MaterialTabControl));

        /// <summary>
        /// Registered as a Thickness whose default is zero on every side.
        /// </summary>
        public static readonly DependencyProperty HeaderCornerRadiusProperty =
            DependencyProperty.Register(
                nameof(HeaderCornerRadius),
                typeof(Thickness),
                typeof(MaterialTabControl),
                new PropertyMetadata(default(Thickness)));

        /// <summary>
        /// Defaults to 4.
        /// </summary>
        public static readonly DependencyProperty SelectionMarkerSizeProperty =
            DependencyProperty.Register(
                nameof(SelectionMarkerSize),
                typeof(double),
                typeof(MaterialTabControl),
                new(4d));

        /// <summary>
        /// When false, AnimateTabCreation skips the grow-in and runs its callback straight away, so
        /// the marker still moves to a new tab.
        /// </summary>
        public static readonly DependencyProperty EnableTabCreationAnimationProperty =
                DependencyProperty.Register(
                    nameof(EnableTabCreationAnimation),
                    typeof(bool),
                    typeof(MaterialTabControl),
                    new(true));

        /// <summary>
        /// Index recorded at the last selection change, or -1 before any change; it is compared
        /// with the new index to pick the slide direction, and while it is -1 no content transition
        /// runs.
        /// </summary>
        private int _prevSelectedIndex = -1;

        static MaterialTabControl()
        {
            // Makes WPF look up a default style keyed to this type instead of TabControl's; the
            // PART_ lookups below return null if that template lacks the named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaterialTabControl), new FrameworkPropertyMetadata(typeof(MaterialTabControl)));
        }

        private Rectangle _selectionMarker;
        /// <summary>
        /// Duration of the incoming half of the content transition; the outgoing half uses a fixed
        /// 75 ms.
        /// </summary>
        private const int SwtichContentAnimationDurationMs = 150;

        /// <summary>
        /// Looked up again on every access, so it always reflects the current template; it is null
        /// before a template with this part is applied.
        /// </summary>
        private ContentPresenter SelectedContentHost => GetTemplateChild("PART_SelectedContentHost") as ContentPresenter;
        public bool EnableTabCreationAnimation
        {
            get => (bool) GetValue(EnableTabCreationAnimationProperty);
            set => SetValue(EnableTabCreationAnimationProperty, value);
        }

        public double SelectionMarkerSize
        {
            get => (double) GetValue(SelectionMarkerSizeProperty);
            set => SetValue(SelectionMarkerSizeProperty, value);
        }

        public int SelectionSwitchAnimDurationMs
        {
            get => (int) GetValue(SelectionSwitchAnimDurationMsProperty);
            set => SetValue(SelectionSwitchAnimDurationMsProperty, value);
        }

        public Brush SelectionMarkerBrush
        {
            get => (Brush) GetValue(SelectionMarkerBrushProperty);
            set => SetValue(SelectionMarkerBrushProperty, value);
        }
        public bool IsContentSwitchAnimated
        {
            get => (bool) GetValue(IsContentSwitchAnimatedProperty);
            set => SetValue(IsContentSwitchAnimatedProperty, value);
        }

        public Brush HeaderBackgroundBrush
        {
            get => (Brush)GetValue(HeaderBackgroundBrushProperty);
            set => SetValue(HeaderBackgroundBrushProperty, value);
        }

        public Brush ContentBackgroundBrush
        {
            get => (Brush)GetValue(ContentBackgroundBrushProperty);
            set => SetValue(ContentBackgroundBrushProperty, value);
        }

        public Brush HeaderSeparatorBrush
        {
            get => (Brush)GetValue(HeaderSeparatorBrushProperty);
            set => SetValue(HeaderSeparatorBrushProperty, value);
        }

        public Thickness HeaderCornerRadius
        {
            get => (Thickness)GetValue(HeaderCornerRadiusProperty);
            set => SetValue(HeaderCornerRadiusProperty, value);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Hooking Loaded here defers the marker setup until the template and tab containers
            // exist.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The marker handler is attached only after load, so selections made during
            // initialization are not animated; the marker is snapped into place right after this
            // instead.
            SelectionChanged += OnSelectionChanged;

            PositionSelectionMarker();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _selectionMarker = GetTemplateChild("PART_SelectionMarker") as Rectangle;
            // The marker is positioned by its top-left margin, so it is aligned to the edge that
            // margin measures from: left for horizontal strips, top for a left strip.
            if (_selectionMarker != null && (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom))
            {
                _selectionMarker.HorizontalAlignment = HorizontalAlignment.Left;
            }
            else if (_selectionMarker != null && TabStripPlacement == Dock.Left)
            {
                _selectionMarker.VerticalAlignment = VerticalAlignment.Top;
            }
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // When the currently selected item's container is prepared it has not been laid out
            // yet, so its layout slot is empty; waiting for its Loaded event lets the marker be
            // placed from real bounds.
            if (Equals(item, SelectedItem))
            {
                GetSelectedTabItem().Loaded += OnSelectedTabItemContainerLoaded;
            }
        }

        private void OnSelectedTabItemContainerLoaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so each container positions the marker at most once this
            // way.
            PositionSelectionMarker();

            (sender as FrameworkElement).Loaded -= OnSelectedTabItemContainerLoaded;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // No transition before the control is loaded, when animation is turned off, or on the
            // first recorded selection; the base call swaps content immediately and the index is
            // recorded.
            if (!IsLoaded || !IsContentSwitchAnimated || _prevSelectedIndex == -1)
            {
                base.OnSelectionChanged(e);

                _prevSelectedIndex = SelectedIndex;

                return;
            }

            //switch content with animation
            if (SelectedIndex != -1)
            {
                // Direction example: moving from index 0 to 2 gives 0 - 2 < 0, so shiftX is 50 and
                // the old content slides to -50 (left) while the new content enters from 100;
                // moving from 3 to 1 gives shiftX -50, mirroring both moves.
                var shiftX = _prevSelectedIndex - SelectedIndex < 0 ? 50 : -50;

                //currently visible content
                SelectedContentHost.AnimateOpacity(75, 1d, 0d, new ExponentialEase
                {
                    EasingMode = EasingMode.EaseIn
                }, FillBehavior.HoldEnd);
                // The base call is deferred into this completion callback, so the content swap and
                // the SelectionChanged event it raises happen only after the 75 ms exit fade and
                // slide.
                AnimateShift(SelectedContentHost, to: -shiftX, from: 0d, onCompleted: () =>
                {
                    //switch content now without animation (this content is not visible)
                    base.OnSelectionChanged(e);

                    //animate next content
                    AnimateShift(SelectedContentHost,
                        from: 2 * shiftX, to: 0d,
                        null, durationMs: SwtichContentAnimationDurationMs,
                        easingMode: EasingMode.EaseOut);
                    // Fades the new content back in over SwtichContentAnimationDurationMs while it
                    // slides toward zero.
                    SelectedContentHost.AnimateOpacity(SwtichContentAnimationDurationMs,
                        0d, 1d,
                        new ExponentialEase { EasingMode = EasingMode.EaseOut },
                        FillBehavior.HoldEnd);

                }, durationMs: 75, easingMode: EasingMode.EaseOut);

                // Recorded at once, not in the callback, so a second selection change during the
                // transition compares against the newest index.
                _prevSelectedIndex = SelectedIndex;
            }
            else
            {
                // A cleared selection (index -1) has nothing to slide in, so content is updated
                // without animation.
                base.OnSelectionChanged(e);

                _prevSelectedIndex = SelectedIndex;
            }
        }

        /// <summary>
        /// Places the marker without animation; for Dock.Right neither branch applies.
        /// </summary>
        private void PositionSelectionMarker()
        {
            if (SelectedItem != null && _selectionMarker != null)
            {
                var container = GetSelectedTabItem();
                if (container != null)
                {

                    // The layout slot is the rectangle the parent panel gave the tab, in the
                    // parent's coordinates; for example a slot with Left 120 and Width 80 yields a
                    // margin left of 120 and a marker width of 80.
                    var containerBounds = LayoutInformation.GetLayoutSlot(container);
                    if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom)
                    {
                        _selectionMarker.Margin = new Thickness(containerBounds.Left, 0, 0, 0);
                        _selectionMarker.Width = containerBounds.Width;
                    }
                    else if (TabStripPlacement == Dock.Left)
                    {
                        _selectionMarker.Margin = new Thickness(0, containerBounds.Top, 0, 0);
                        _selectionMarker.Height = containerBounds.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Drives the marker on selection changes after load; the override above handles only the
        /// content transition.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItem = SelectedItem;
            //if tab switched and nothing has been moved, apply standard animation
            if (_selectionMarker != null && selectedItem != null)
            {
                var tabItem = GetSelectedTabItem();
                if (tabItem is null)
                    return;

                // A container that is not loaded yet belongs to a tab just generated for a new
                // item, so its size and slot are not known until its Loaded event.
                if (!tabItem.IsLoaded)
                {
                    tabItem.LayoutTransform = new TranslateTransform(-150, 0);

                    // Unless the extension reports an item move in progress, a new tab first grows
                    // in and the marker follows once the growth ends; during a move the marker
                    // moves as soon as the tab loads.
                    if (!ItemsControlExentensions.GetIsMovingItem(this))
                    {
                        tabItem.Loaded += (s, e1) => AnimateTabCreation(tabItem, () =>
                        {
                            AnimateSelectionMarker();
                        });
                    }
                    else
                    {
                        tabItem.Loaded += (s, e1) =>
                        {
                            AnimateSelectionMarker();
                        };
                    }
                }
                else
                {
                    AnimateSelectionMarker();
                }
            }
        }

        /// <summary>
        /// A default Rect means the bounds are measured from the selected container; MoveItem
        /// passes explicit bounds instead.
        /// </summary>
        public void AnimateSelectionMarker(Rect bounds = default)
        {
            try
            {
                //calculate bounds
                var curBounds = bounds != default ? bounds : LayoutInformation.GetLayoutSlot(GetSelectedTabItem());

                // Top and Bottom strips move the marker horizontally; every other placement, Left
                // and Right alike, takes the vertical branch.
                if (TabStripPlacement == Dock.Top ||
                    TabStripPlacement == Dock.Bottom)
                {
                    //animate changing selection marker margin
                    var marginAnimation = new ThicknessAnimation
                    {
                        To = new(curBounds.Left, 0, 0, 0),
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut },
                        FillBehavior = FillBehavior.Stop
                    };
                    // The margin animation stops at its end and releases the property, so this
                    // writes the final margin as a local value; ShiftSelectionMarker later builds
                    // on that value.
                    marginAnimation.Completed += (s, e) =>
                    {
                        _selectionMarker.Margin = new(curBounds.Left, 0, 0, 0);
                    };

                    //animate changing selection marker width
                    //at first load don't apply animation
                    var widthAnimation = new DoubleAnimation
                    {
                        To = curBounds.Width,
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut },
                    };
                    if (double.IsNaN(_selectionMarker.Width))
                        widthAnimation.From = 0;

                    _selectionMarker.BeginAnimation(MarginProperty, marginAnimation);
                    // Width is animated only when both target and current width are numbers, so
                    // until the marker has been given a width only its margin moves; the width
                    // animation keeps its end value after finishing.
                    if (!double.IsNaN(curBounds.Width) && !double.IsNaN(_selectionMarker.Width))
                        _selectionMarker.BeginAnimation(WidthProperty, widthAnimation);
                }
                else
                {
                    //animate changing selection marker margin and width
                    var marginAnimation = new ThicknessAnimation
                    {
                        To = new(0, curBounds.Top, 0, 0),
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut },
                        FillBehavior = FillBehavior.Stop
                    };
                    // Same as the horizontal case: the top margin is written as a local value once
                    // the stopping animation ends.
                    marginAnimation.Completed += (s, e) =>
                    {
                        _selectionMarker.Margin = new(0, curBounds.Top, 0, 0);
                    };

                    //animate changing border height
                    var heightAnimation = new DoubleAnimation
                    {
                        To = curBounds.Height,
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
                    };
                    if (double.IsNaN(_selectionMarker.Height))
                        heightAnimation.From = 0;

                    _selectionMarker.BeginAnimation(MarginProperty, marginAnimation);
                    // Height follows the same rule as width in the horizontal case.
                    if (!double.IsNaN(curBounds.Height) && !double.IsNaN(_selectionMarker.Height))
                        _selectionMarker.BeginAnimation(HeightProperty, heightAnimation);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Grows a newly loaded tab from zero to its measured size by animating its max size. This
        /// returns null and only invokes the callback when the animation is disabled.
        /// </summary>
        private AnimationTimeline AnimateTabCreation(TabItem tabItem, Action onCompletedAction = null)
        {
            if (!EnableTabCreationAnimation)
            {
                onCompletedAction?.Invoke();
                return null;
            }

            // The tab gets a fresh TranslateTransform as its render transform; nothing here
            // animates it.
            var translateTransform = new TranslateTransform();
            tabItem.RenderTransform = translateTransform;

            AnimationTimeline animation = null;
            if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom)
            {
                // Example: a tab measured at 96 px wide has its MaxWidth animated from 0 to 96
                // over 300 ms, so it appears to widen from nothing.
                animation = new DoubleAnimation
                {
                    From = 0.0,
                    To = tabItem.ActualWidth,
                    Duration = TimeSpan.FromMilliseconds(300),
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut },
                    FillBehavior = FillBehavior.Stop,
                };
                (animation as DoubleAnimation).Completed += (s, e) =>
                {
                    // With FillBehavior.Stop the animated cap is dropped at the end; setting
                    // MaxWidth to infinity also clears any local cap so the tab can size freely
                    // afterwards.
                    tabItem.MaxWidth = Double.PositiveInfinity;
                    onCompletedAction?.Invoke();
                };

                tabItem.BeginAnimation(MaxWidthProperty, animation); //changes actual width
            }
            else if (TabStripPlacement == Dock.Left)
            {
                animation = new DoubleAnimation
                {
                    From = 0.0,
                    To = tabItem.ActualHeight,
                    Duration = TimeSpan.FromMilliseconds(300),
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut },
                    FillBehavior = FillBehavior.Stop,
                };
                (animation as DoubleAnimation).Completed += (s, e) =>
                {
                    // Vertical counterpart: the height cap is lifted before the callback runs.
                    tabItem.MaxHeight = Double.PositiveInfinity;
                    onCompletedAction?.Invoke();
                };

                tabItem.BeginAnimation(MaxHeightProperty, animation); //changes actual height
            }

            return animation;
        }

        public TabItem GetSelectedTabItem()
        {
            // Returns null when nothing is selected or no container has been generated for the
            // selected item.
            return ItemContainerGenerator.ContainerFromItem(SelectedItem) as TabItem;
        }

        /// <summary>
        /// Reorders items through the extension and, if the moved tab is the selected one, animates
        /// the marker to the caller's final slot rather than measuring a container whose layout may
        /// not yet match the new order.
        /// </summary>
        public void MoveItem(int fromIndex, int toIndex, Rect finalSlotBounds)
        {
            ItemsControlExentensions.MoveItem(this, fromIndex, toIndex);
            if (SelectedIndex == toIndex)
                AnimateSelectionMarker(finalSlotBounds);
        }

        /// <summary>
        /// Offsets the marker relative to its current margin and zeroes right and bottom; for
        /// example, left 120 with dx 15 becomes 135.
        /// </summary>
        public void ShiftSelectionMarker(double dx, double dy)
        {
            //update margin
            _selectionMarker.Margin = new(_selectionMarker.Margin.Left + dx,
                _selectionMarker.Margin.Top + dy, 0, 0);
        }

        /// <summary>
        /// Absolute counterpart of ShiftSelectionMarker.
        /// </summary>
        public void SetSelectionMarkerMargin(double left, double top)
        {
            //update margin
            _selectionMarker.Margin = new(left, top, 0, 0);
        }

        /// <summary>
        /// Replaces the element's render transform on every call, so in the content transition the
        /// second call discards the held exit offset and starts the new content at 2 * shiftX.
        /// </summary>
        private void AnimateShift(UIElement el, double from, double to,
                  Action onCompleted = null, int durationMs = 0,
                  EasingMode easingMode = EasingMode.EaseInOut)
        {
            var tr = new TranslateTransform(from, 0);
            el.RenderTransform = tr;

            // No From is set, so X starts at the transform's initial value; a durationMs of 0
            // falls back to SwtichContentAnimationDurationMs, and the default fill holds X at the
            // target afterwards.
            var animation = new DoubleAnimation(to, TimeSpan.FromMilliseconds(durationMs != 0 ? durationMs : SwtichContentAnimationDurationMs))
            {
                EasingFunction = new ExponentialEase { EasingMode = easingMode }
            };
            if (onCompleted != null)
            {
                animation.Completed += (s, e) => onCompleted();
            }

            tr.BeginAnimation(TranslateTransform.XProperty, animation);
        }
    }
}
