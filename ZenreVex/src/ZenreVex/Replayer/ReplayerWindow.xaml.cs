/*
 * Hosts the replayer view model in a window that can open centred on the mouse, can attach a HUD
 * to the window handle, and keeps the hand view's proportions while the user resizes. One
 * constructor expects the view model to be supplied later as DataContext; the other takes it
 * directly and sets DataContext itself. OnLoaded measures the margins and the aspect ratio once,
 * and only after that does OnRenderSizeChanged start correcting the size. Closing stops playback
 * through the view model and disposes the HUD controller.
 */
using App.Hud.Display;
using Common;
using ZenreVex.Common;
using MaterialBrataRo;
using System;
using System.Windows;

namespace ZenreVex.Replayer
{

    public sealed partial class ReplayerWindow : MaterialWindow, IDisposable
    {
        /// <summary>
        /// Stays false on the parameterless path, so no HUD is created there.
        /// </summary>
        private readonly bool _showHud;

        private ReplayerViewModel _viewModel;

        private bool _openNearMouse;

        private double _widthHeightRatio;

        private double _bottomMargin;

        private double _page2LeftRightMargin;

        public HudController HudController;

        /// <summary>
        /// Makes Dispose run its body at most once.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Set to true in OnLoaded, after which OnRenderSizeChanged adjusts the window size to keep
        /// the hand view's proportions.
        /// </summary>
        private bool _sizeAdjusted = false;


        /// <summary>
        /// Constructor is used in the Hud Studio
        /// </summary>
        public ReplayerWindow(bool openNearMouse = true)
        {
            InitializeComponent();

            Loaded += OnLoaded;
            // This path subscribes the overload that falls back to DataContext, because _viewModel
            // stays null here.
            Closed += OnClosed;

            _openNearMouse = openNearMouse;
        }

        /// <summary>
        /// Constructor is used in the Hud Studio
        /// </summary>
        public static ReplayerWindow Create(ReplayerViewProps props, bool openNearMouse = true)
        {
            return new ReplayerWindow(new ReplayerViewModel(props), props.Options.ShowHud, openNearMouse);
        }

        /// <summary>
        /// Constructor is used in the main module
        /// Minimalistic ctor for window initialization
        /// </summary>
        public ReplayerWindow(ReplayerViewModel replayerViewModel, bool showHud = true, bool openNearMouse = true)
        {
            _viewModel = replayerViewModel;
            _showHud = showHud;

            InitializeComponent();

            Loaded += OnLoaded;

            DataContext = replayerViewModel;

            Closed += ReplayerWindow_Closed;

            _openNearMouse = openNearMouse;
        }

        private void ReplayerWindow_Closed(object sender, System.EventArgs e)
        {
            OnClosed();
        }

        private void OnClosed(object sender, System.EventArgs e)
        {
            // The replayer service hands its view model in as the DataContext only.
            (_viewModel ?? DataContext as ReplayerViewModel)?.OnReplayerClosed();
            Dispose();
        }

        private void OnClosed()
        {
            // On this path _viewModel is always set, by the constructor that subscribes
            // ReplayerWindow_Closed.
            _viewModel.OnReplayerClosed();
            Dispose();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_openNearMouse)
                WindowPositionHelper.MoveCenterToMouse(this);

            // These are measured after the first layout pass. The ratio assumes HandView has a
            // nonzero height.
            _widthHeightRatio = HandView.ActualWidth / HandView.ActualHeight;
            _bottomMargin = ActualHeight - HandView.ActualHeight;
            // This is the horizontal margin on each side, not counting the hand view and
            // contentBorder.
            _page2LeftRightMargin = (ActualWidth - HandView.ActualWidth - contentBorder.ActualWidth) / 2;

            if (_showHud)
            {
                // The HUD is attached to the native window handle, which WPF provides once the
                // window is loaded.
                HudController = new HudController((new System.Windows.Interop.WindowInteropHelper(this).Handle), _viewModel, null);
                HudController.SetHand(_viewModel.CurrentHand.Hand, _viewModel.CurrentHand.NicknameOnPrefferedSeat);
            }

            _sizeAdjusted = true;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            if (_sizeAdjusted)
            {
                // Example: ratio 1.5, bottom margin 40, side margins 10, border 0. A width of 620
                // gives height 40 + (620 − 20) / 1.5 = 440, and the else branch turns 440 back
                // into 620, so the pair settles.
                if (sizeInfo.WidthChanged)
                    Height = _bottomMargin + (sizeInfo.NewSize.Width - 2 * _page2LeftRightMargin - contentBorder.ActualWidth) / _widthHeightRatio;
                else
                    Width = ((sizeInfo.NewSize.Height - _bottomMargin) * _widthHeightRatio + 2 * _page2LeftRightMargin + contentBorder.ActualWidth);
            }
        }

        /// <summary>
        /// Implementing IDisposable
        /// </summary>
        public void Dispose()
        {
            // A repeated call, for example after the Closed handler, returns at once.
            if (_disposed) return;
            _disposed = true;
            HudController?.Dispose();
        }
    }
}
