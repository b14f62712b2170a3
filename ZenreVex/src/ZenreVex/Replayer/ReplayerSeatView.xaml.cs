/*
 * Drives the animations of one replayer seat: chip stacks sliding between the seat, its bet spot
 * and the pot, card fades on fold, a flash of the action name and a shadow glow for the active
 * seat. The view listens to events raised by its ReplayerSeatViewModel and keeps its subscriptions
 * on whichever model is current, following DataContext changes and Loaded/Unloaded. Most chip
 * moves go through AnimateTranslate, which puts a fresh translate transform at a start offset,
 * animates it to an end offset, can fade opacity, and can run a callback when the X motion ends.
 * Offsets are differences between a target point, such as the seat center or the pot center, and
 * the chips' corner, so (0, 0) is the chips' own layout position. Several completion callbacks
 * write BetAmount and ChipsAmount back to the model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Common;
using ZenreVex.Replayer.Chips;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public partial class ReplayerSeatView : UserControl
    {
        /// <summary>
        /// Duration in milliseconds of every AnimateTranslate move and of its opacity fade.
        /// </summary>
        public int ChipsAnimationDurationMs = 200;
        public int FoldAnimationDurationMs = 100;
        public int ActionAnimationDurationMs = 200;
        public int IsActiveAnimationDurationMs = 200;
        public int ChipsFromPotAtSdAnimDelayMs = 200;

        /// <summary>
        /// Pause in milliseconds that the action text stays fully shown before it fades out; unlike
        /// the settable fields above, it is fixed.
        /// </summary>
        public int LastActionShowDurationMs => 200;

        public ReplayerSeatViewModel ViewModel { get; set; }

        public ReplayerSeatView()
        {
            InitializeComponent();

            Loaded += ReplayerSeatView_Loaded;
            Unloaded += ReplayerSeatView_Unloaded;

            // Picks up a model that is already the DataContext at construction; later changes
            // arrive through DataContextChanged.
            ViewModel = DataContext as ReplayerSeatViewModel;
            DataContextChanged += ReplayerSeatView_DataContextChanged;
        }

        /// <summary>
        /// Moves the event subscriptions from the old model to the new one, so a replaced model no
        /// longer drives this view. The direct cast throws if the new DataContext is a non-null
        /// object of another type.
        /// </summary>
        private void ReplayerSeatView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // remove old
            if (ViewModel != null)
            {
                UnregisterViewModelEvents(ViewModel);
            }

            // assign new
            ViewModel = (ReplayerSeatViewModel)e.NewValue;

            // add new
            if (ViewModel != null)
            {
                RegisterViewModelEvents(ViewModel);
            }
        }

        private void ReplayerSeatView_Loaded(object sender, RoutedEventArgs e)
        {
            // This can follow a registration made in DataContextChanged; RegisterViewModelEvents
            // removes existing handlers first, so none is attached twice.
            RegisterViewModelEvents(ViewModel);
        }

        private void ReplayerSeatView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the handlers while the view is out of the tree; Loaded attaches them again
            // if the view returns.
            UnregisterViewModelEvents(ViewModel);
        }

        private void UnregisterViewModelEvents(ReplayerSeatViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }

            viewModel.ChipsAnimated -= OnChipsAnimated;
            viewModel.ChipsToPotAnimated -= OnChipsToPotAnimated;
            viewModel.ChipsBackAnimated -= OnChipsBackAnimated;
            viewModel.ExtraChipsAnimated -= OnExtraChipsAnimated;
            viewModel.ExtraChipsBackAnimated -= OnExtraChipsBackAnimated;
            viewModel.ChipsToPotBackAnimated -= OnChipsToPotBackAnimated;
            viewModel.ActionAnimated -= OnActionAnimated;
            viewModel.FoldAnimated -= OnFoldAnimated;
            viewModel.FoldBackAnimated -= OnFoldBackAnimated;
            viewModel.ChipsToWinnerAnimated -= OnChipsToWinnerAnimated;
            viewModel.IsActiveAnimated -= OnIsActiveAnimated;
        }

        /// <summary>
        /// Removing before adding keeps each handler attached at most once, even when Loaded and
        /// DataContextChanged both register the same model, since removing a delegate that is not
        /// attached does nothing.
        /// </summary>
        private void RegisterViewModelEvents(ReplayerSeatViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }

            UnregisterViewModelEvents(viewModel);

            viewModel.ChipsAnimated += OnChipsAnimated;
            viewModel.ChipsToPotAnimated += OnChipsToPotAnimated;
            viewModel.ChipsBackAnimated += OnChipsBackAnimated;
            viewModel.ExtraChipsAnimated += OnExtraChipsAnimated;
            viewModel.ExtraChipsBackAnimated += OnExtraChipsBackAnimated;
            viewModel.ChipsToPotBackAnimated += OnChipsToPotBackAnimated;
            viewModel.ActionAnimated += OnActionAnimated;
            viewModel.FoldAnimated += OnFoldAnimated;
            viewModel.FoldBackAnimated += OnFoldBackAnimated;
            viewModel.ChipsToWinnerAnimated += OnChipsToWinnerAnimated;
            viewModel.IsActiveAnimated += OnIsActiveAnimated;
        }

        public FrameworkElement ChipsView => chipsPanel;

        public void OnChipsAnimated()
        {
            // Offset from the chips' own position to the seat center. For example, a seat center
            // of (100, 50) and a chips corner of (140, 80) give (-40, -30), so the chips start at
            // the seat, slide to (0, 0) and fade in.
            var moveToX = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            var moveToY = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            AnimateTranslate(
                ChipsView,
                moveToX,
                moveToY,
                0,
                0,
                EasingMode.EaseOut, // x
                EasingMode.EaseInOut, // y
                1,
                null
            );
        }

        public void OnChipsBackAnimated()
        {
            var moveToX = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            var moveToY = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;

            // The reverse of OnChipsAnimated: the chips slide into the seat and fade out, then the
            // bet and chip amounts are cleared when the X motion ends.
            AnimateTranslate(
                ChipsView,
                0,
                0,
                moveToX,
                moveToY,
                EasingMode.EaseIn, // x
                EasingMode.EaseIn, // y
                0,
                SetBetAmountToZero
            );
        }

        public void OnExtraChipsBackAnimated(double deltaChipsAmount, double deltaBetAmount)
        {
            // The stack shows the absolute value of the rounded delta, so a negative change still
            // draws a positive chip count. Opacity is set to 1 first because OnExtraChipsAnimated
            // leaves the host at 0.
            extraChipsHost.Content = CreateChipsView((deltaChipsAmount.Rounded(2)).Abs());
            extraChipsHost.Opacity = 1;
            var moveToX = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            var moveToY = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            AnimateTranslate(
                extraChipsHost,
                 0,
                 0,
                moveToX,
                moveToY,
                EasingMode.EaseIn, // x
                EasingMode.EaseIn, // y,
                0,
                null
            );
        }

        public void OnExtraChipsAnimated(double deltaChipsAmount, double deltaBetAmount)
        {
            // Unlike the back path, the delta is only rounded here and is not made absolute.
            extraChipsHost.Content = CreateChipsView((deltaChipsAmount).Rounded(2));
            var moveToX = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            var moveToY = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;

            // keepOpacity is false, so the fade-in does not hold its end value. The callback hides
            // the host and adds the deltas to the model's BetAmount and ChipsAmount.
            AnimateTranslate(
                extraChipsHost,
                moveToX,
                moveToY,
                0,
                0,
                EasingMode.EaseOut, // x
                EasingMode.EaseIn, // y,
                1,
                () =>
                {
                    // Reads the model that is current when the move completes; if the DataContext
                    // was cleared during the move, the amounts are left as they are.
                    var viewModel = ViewModel;
                    if (viewModel != null)
                    {
                        // Both deltas are added as absolute values, so this path can only increase
                        // the amounts.
                        viewModel.BetAmount += (deltaBetAmount.Rounded(2)).Abs();
                        viewModel.ChipsAmount += (deltaChipsAmount).Abs();
                    }

                    if (extraChipsHost != null)
                    {
                        extraChipsHost.Opacity = 0;
                    }
                },
                false
            );
        }

        public void OnChipsToPotAnimated(Point potCenter)
        {
            var viewModel = ViewModel;
            if (viewModel != null)
            {
                // FillBehavior.Stop and keepOpacity false let the move and the fade end without
                // holding, so the panel returns to its layout position and local opacity after it
                // reaches the pot. SetBetAmountToZero clears the amounts when the X motion
                // completes.
                AnimateTranslate(
                    ChipsView,
                    0,
                    0,
                    potCenter.X - viewModel.ChipsLeftBottomCorner.X,
                    potCenter.Y - viewModel.ChipsLeftBottomCorner.Y,
                    EasingMode.EaseInOut, // x
                    EasingMode.EaseInOut, // y,
                    0,
                    SetBetAmountToZero,
                    false,
                    0,
                    FillBehavior.Stop
                );
            }
        }

        public void OnChipsToPotBackAnimated(Point potCenterPoint)
        {
            // The panel starts transparent, so the fade to 1 in AnimateTranslate runs while the
            // chips travel from the pot back to the bet spot.
            chipsPanel.Opacity = 0;
            var potDeltaX = -ViewModel.ChipsLeftBottomCorner.X + potCenterPoint.X;
            var potDeltaY = -ViewModel.ChipsLeftBottomCorner.Y + potCenterPoint.Y;
            AnimateTranslate(
                ChipsView,
                potDeltaX,
                potDeltaY,
                0,
                0,
                EasingMode.EaseInOut, // x
                EasingMode.EaseInOut, // y
                1,
                null
            );
        }

        public void OnIsActiveAnimated()
        {
            // Active seats get a drop shadow with blur 15 and depth 5, and inactive seats animate
            // both back to 0. Each animation sets only a target, so it starts from the current
            // value.
            if (ViewModel.IsActive)
            {
                seatShadow.BeginAnimation(
                    DropShadowEffect.BlurRadiusProperty,
                    new DoubleAnimation(15, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs))
                );

                seatShadow.BeginAnimation(
                    DropShadowEffect.ShadowDepthProperty,
                    new DoubleAnimation(5, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs))
                );
            }
            else
            {
                seatShadow.BeginAnimation(
                    DropShadowEffect.BlurRadiusProperty,
                    new DoubleAnimation(0, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs))
                );

                seatShadow.BeginAnimation(
                    DropShadowEffect.ShadowDepthProperty,
                    new DoubleAnimation(0, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs))
                );
            }
        }

        /// <summary>
        /// Chips travel from the pot's chip start point to the seat's bet spot. Opacity -1 makes
        /// AnimateTranslate leave opacity unchanged.
        /// </summary>
        public void OnChipsToWinnerAnimated(double wonchips, double wonamount)
        {
            var xdelta = ViewModel.ParentHandViewModel.PotChipsStartPoint.X - ViewModel.ChipsLeftBottomCorner.X;
            var ydelta = ViewModel.ParentHandViewModel.PotChipsStartPoint.Y - ViewModel.ChipsLeftBottomCorner.Y;

            AnimateTranslate(
                ChipsView,
                xdelta,
                ydelta,
                0,
                0,
                EasingMode.EaseInOut, // x
                EasingMode.EaseInOut, // y
                -1,
                null
            );
        }

        public void OnFoldBackAnimated()
        {
            if (ViewModel == null)
            {
                return;
            }

            // Hidden cards fade in only when there are some, while visible cards fade in whenever
            // the list exists, even if it is empty.
            if ((ViewModel.HiddenCards != null) && (ViewModel.HiddenCards.Count > 0))
            {
                hiddenCardsView.Opacity = 0;
                hiddenCardsView.AnimateOpacity(1, FoldAnimationDurationMs);
            }
            if (ViewModel.VisibleCards != null)
            {
                visibleCardsView.Opacity = 0;
                visibleCardsView.AnimateOpacity(1, FoldAnimationDurationMs);
            }
        }

        /// <summary>
        /// Each fade uses FillBehavior.Stop, so card opacity returns to its local value when the
        /// fade ends. IsCardsHidden or IsCardsVisible is set for the length of the fade and cleared
        /// in the completion callback.
        /// </summary>
        public void OnFoldAnimated()
        {
            if (ViewModel == null)
            {
                return;
            }

            var viewModel = ViewModel;
            if ((ViewModel.HiddenCards != null) && (ViewModel.HiddenCards.Count > 0))
            {
                ViewModel.IsCardsHidden = true;

                hiddenCardsView.AnimateOpacity(
                    0,
                    FoldAnimationDurationMs,
                    null,
                    FillBehavior.Stop,
                    () => { viewModel.IsCardsHidden = false; }
                );
            }

            // The callbacks use the view model captured above, so a DataContext change during the
            // 100 ms fold fade still clears the flags on the model that set them.
            if ((ViewModel.VisibleCards != null) && (ViewModel.VisibleCards.Count > 0))
            {
                ViewModel.IsCardsVisible = true;

                visibleCardsView.AnimateOpacity(
                    0,
                    FoldAnimationDurationMs,
                    null,
                    FillBehavior.Stop,
                    () => { viewModel.IsCardsVisible = false; }
                );
            }
        }

        /// <summary>
        /// Flashes the action name. While actionLabel is hidden, the text fades in over
        /// ActionAnimationDurationMs, waits LastActionShowDurationMs and then fades out. With the
        /// defaults this takes 200 + 200 + 200 = 600 ms.
        /// </summary>
        public void OnActionAnimated(ActionTypes actionType)
        {

            // hide and show badge
            actionLabel.Opacity = 0;

            actionText.Text = actionType.ToLongAbbr().ToUpper();
            var showAnimation = new DoubleAnimation
            {
                To = 1,
                Duration = TimeSpan.FromMilliseconds(ActionAnimationDurationMs)
            };

            showAnimation.Completed += (sender, e) =>
            {
                // Without a parent hand model the fade-out is skipped, and the text stays at full
                // opacity.
                if (ViewModel?.ParentHandViewModel == null)
                {
                    return;
                }

                var hideAnimation = new DoubleAnimation
                {
                    To = 0,
                    Duration = TimeSpan.FromMilliseconds(ActionAnimationDurationMs),
                    BeginTime = TimeSpan.FromMilliseconds(LastActionShowDurationMs),
                };

                hideAnimation.Completed += (sender1, e1) =>
                {
                    // The label comes back only if the text has actually reached near-zero
                    // opacity.
                    if (actionText.Opacity.IsAlmostZero())
                    {
                        actionLabel.Opacity = 1;
                    }
                };

                actionText.BeginAnimation(OpacityProperty, hideAnimation);
            };
            actionText.BeginAnimation(OpacityProperty, showAnimation);

        }

        /// <summary>
        /// Moves view from (fromX, fromY) to (toX, toY) over ChipsAnimationDurationMs, after
        /// delayMs. A negative opacityTo skips the fade; otherwise opacity goes to opacityTo,
        /// easing in when it fades out and easing out when it fades in. keepOpacity and
        /// fillBehavior decide whether the end opacity and the end position hold or revert when the
        /// animations finish.
        /// </summary>
        public void AnimateTranslate(
            FrameworkElement view,
            double fromX,
            double fromY,
            double toX,
            double toY,
            EasingMode easeX,
            EasingMode easeY,
            double opacityTo,
            Action onCompleted,
            bool keepOpacity = true,
            int delayMs = 0,
            FillBehavior fillBehavior = FillBehavior.HoldEnd

        )
        {

            // A new transform replaces whatever the view had, so earlier translate animations stop
            // moving it. Because the animations below set only To, the move starts exactly at the
            // from point.
            var transform = new TranslateTransform(fromX, fromY);
            view.RenderTransform = transform;

            var xAnimation = new DoubleAnimation
            {
                To = toX,
                Duration = TimeSpan.FromMilliseconds(ChipsAnimationDurationMs),
                EasingFunction = new ExponentialEase
                {
                    EasingMode = easeX
                },
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
                FillBehavior = fillBehavior
            };

            var yAnimation = new DoubleAnimation
            {
                To = toY,
                Duration = TimeSpan.FromMilliseconds(ChipsAnimationDurationMs),
                EasingFunction = new ExponentialEase
                {
                    EasingMode = easeY
                },
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
                FillBehavior = fillBehavior
            };

            if (onCompleted != null)
            {
                // Only the X animation triggers the callback; X and Y share the same duration and
                // delay.
                xAnimation.Completed += delegate { onCompleted(); };
            }

            // run
            transform.BeginAnimation(TranslateTransform.XProperty, xAnimation);
            transform.BeginAnimation(TranslateTransform.YProperty, yAnimation);

            if (opacityTo >= 0)
            {
                view.AnimateOpacity(
                    opacityTo,
                    ChipsAnimationDurationMs,
                    new ExponentialEase { EasingMode = opacityTo.IsAlmostZero() ? EasingMode.EaseIn : EasingMode.EaseOut },
                    keepOpacity ? FillBehavior.HoldEnd : FillBehavior.Stop,
                    delayMs: delayMs
                );
            }
        }

        /// <summary>
        /// Builds a chip stack for an amount: the amount is split into chips from the profile's
        /// chip set, then grouped into heaps using the profile's MaxChipHeapsInBet and
        /// MaxChipsInHeap settings.
        /// </summary>
        public ChipsView CreateChipsView(double chipsAmount)
        {
            return new ChipsView
            {
                ChipWidth = ViewModel.ChipWidth,
                Chips = ChipHelper.GetChipHeaps(
                        ChipHelper.GetChips(
                            chipsAmount,
                            ViewModel.ReplayerProfile.Chips
                        ),
                        ViewModel.ReplayerProfile.MaxChipHeapsInBet,
                        ViewModel.ReplayerProfile.MaxChipsInHeap
                    )
            };
        }

        /// <summary>
        /// Completion callback for moves that take the bet away from the seat's bet spot; it clears
        /// both the bet amount and the chip amount on the current model.
        /// </summary>
        public void SetBetAmountToZero()
        {
            ViewModel.BetAmount = 0;
            ViewModel.ChipsAmount = 0;
        }
    }
}
