/*
 * Builds a draggable HUD menu view and keeps matching menus of other presenters in step when one
 * is dragged. GetRootView creates the view, turns on MovingHelper dragging and attaches OnMoved.
 * OnMoved normalizes the drag delta against the window rectangle from viewState, clamps it when
 * the view leaves its parent, and publishes it through the event aggregator. Every presenter
 * subscribes in its constructor and ignores its own events, and ApplyMove shifts another
 * presenter's root view to the published position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using App.Hud.Display;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.DataView;
using Placeholders;

namespace ZenreVex.Parsers
{
	public class HudMenuPresenter : FrameworkElementLogical
	{
		private readonly ViewState viewState;
		private GameTypeProfile profile;
		private int seatNumber;
		private ISwitchProfileDialogObserver switchObserver;
		private HudElementPositionParams positionParams;
		private IntPtr windowHandle;
		private bool isReplayer;

		public GameTypeProfile Profile
		{
			get { return profile; }
			set { profile = value; }
		}

		public int SeatNumber
		{
			get { return seatNumber; }
			set { seatNumber = value; }
		}

		public ISwitchProfileDialogObserver SwitchObserver
		{
			get { return switchObserver; }
			set { switchObserver = value; }
		}

		public HudElementPositionParams PositionParams
		{
			get { return positionParams; }
			set { positionParams = value; }
		}

		public IntPtr WindowHandle
		{
			get { return windowHandle; }
			set { windowHandle = value; }
		}

		public bool IsReplayer
		{
			get { return isReplayer; }
			set { isReplayer = value; }
		}

		public HudMenuPresenter(GameTypeProfile h, int m, ISwitchProfileDialogObserver n, HudElementPositionParams p, IntPtr s, ViewState u)
		{
			viewState = u;
			Profile = h;
			SeatNumber = m;
			SwitchObserver = n;
			PositionParams = p;
			WindowHandle = s;
			// IsReplayer comes from the view state's header flag and later decides which other
			// presenters' moves this one follows.
			IsReplayer = u.HasHeader;
			// The subscription also delivers this presenter's own published moves, which
			// OnHudMenuMoved filters out.
			EventAggregator.GetEvent<HudMenuMoved>().Subscribe(OnHudMenuMoved);
		}

		public override FrameworkElement GetRootView()
		{
			HudMenuView hudMenuProfileSelectionView = new HudMenuView
			{
				Background = "#01000000".ToBrush()
			};
			MovingHelper.SetEnabled(hudMenuProfileSelectionView, enabled: true);
			MovingHelper.SetContainerType(hudMenuProfileSelectionView, MovingHelper.ContainerTypes.Absolute);
			MovingHelper.SetMoveByLeftMouse(hudMenuProfileSelectionView, bVal: true);
			MovingHelper.SetSubsribeOnPreviewEvents(hudMenuProfileSelectionView, bVal: true);
			MovingHelper.SetAllowCaptureMouse(hudMenuProfileSelectionView, bVal: false);
			MovingHelper.SetPublishBoolEventContinuosly(hudMenuProfileSelectionView, bVal: true);
			MovingHelper.AddMovedHandler(hudMenuProfileSelectionView, OnMoved);
			hudMenuProfileSelectionView.DataContext = new HudMenuViewModel(Profile, SeatNumber, SwitchObserver, WindowHandle);
			return hudMenuProfileSelectionView;
		}

		private void OnMoved(object h, MovingHelper.MovedEventArgs m)
		{
			FrameworkElement frameworkElement = (FrameworkElement)h;
			Rect? cachedWindowRect = viewState.DisplayMode?.C();
			Grid grid = frameworkElement.FindParent<Grid>();
			// Without a window rectangle or a parent Grid nothing is published, so the drag stays
			// local to this view.
			if (cachedWindowRect.HasValue && grid != null)
			{
				Point p = MovementBehavior.NormalizePoint(cachedWindowRect.Value, m.Delta);
				if (MovementBehavior.IsOutsideParent(frameworkElement))
				{
					// When the view is dragged past its parent, the clamping offset is added so
					// the published position stays inside it.
					p = p.Shift(MovementBehavior.ClampToParent(frameworkElement, cachedWindowRect.Value));
				}
				EventAggregator.GetEvent<HudMenuMoved>().Publish(new HudMenuMovedPayload
				{
					Presenter = this,
					Position = p
				});
			}
		}

		private void ApplyMove(HudMenuMovedPayload h)
		{
			// Only presenters whose position params equal the sender's, ignoring IsReplayer,
			// follow it; with synchronization off, a replayer and a live presenter stay
			// independent.
			if (h.Presenter.PositionParams.EqualsIgnoringIsReplayer(PositionParams) && h.Presenter != this && (ConfigReplayer.I.SynscronizeHUDWithRealGame || IsReplayer == h.Presenter.IsReplayer))
			{
				Rect? rect = viewState.DisplayMode?.C();
				// With no window rectangle the move is dropped.
				if (rect.HasValue)
				{
					MovementBehavior.ApplyShift(base.RootView, rect.Value, h.Position);
				}
			}
		}

		private void OnHudMenuMoved(HudMenuMovedPayload h)
		{
			if (h.Presenter != this)
			{
				ApplyMove(h);
			}
		}
	}
}
