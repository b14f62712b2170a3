/*
 * Shows one seat's showdown cards as a draggable HUD panel, with an optional winrate line and
 * tooltip. As with the board view, a drag publishes a normalized shift that every other seat view
 * with equal position parameters applies. State updates are accepted only for the view's own seat.
 */
using Common;
using static Common.MovingHelper;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Hud;
using App.Hud.Display;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static Common.Workflow;
using ZenreVex;
using Placeholders;

namespace ZenreVex.Parsers
{
	public class ShowdownSeatView : FrameworkElementLogical
	{
		private readonly int seatPosition_;
		private readonly ViewState viewState_;
		public readonly HudElementPositionParams positionParams;
		private ShowdownSeatState shdPlayerInfoInfo_;

		public int SeatNumber => seatPosition_;


		public ShowdownSeatView(int seatPosition, ViewState viewState, HudElementPositionParams positionParams, ShowdownSeatState shdPlayerInfo = null)
		{
			seatPosition_ = seatPosition;
			viewState_ = viewState;
			this.positionParams = positionParams;
			shdPlayerInfoInfo_ = shdPlayerInfo;

			EventAggregator.GetEvent<ShowdownSeatViewMoved>().Subscribe(OnMovedBroadcast);
			HorizontalAlignment = HorizontalAlignment.Left;
			// Top-left alignment matches the move helpers, which treat the left and top margins as
			// the element's position.
			VerticalAlignment = VerticalAlignment.Top;
		}


		public void OnSeatStateChanged(ShowdownSeatState shdPlayerInfo)
		{
			// Updates for other seats are ignored, and a null argument throws here.
			if (shdPlayerInfo.SeatNumber == SeatNumber)
			{
				shdPlayerInfoInfo_ = shdPlayerInfo;
				RequiresUpdate = true;
			}
		}


		public override FrameworkElement GetRootView()
		{
			// Without a position there is no view. The winrate, when present, is rounded and shown
			// as a percentage below the cards.
			if (shdPlayerInfoInfo_?.Position != null)
			{
				StackPanel panel = new StackPanel().WithChildren(
					CardsStringToViewConverter.Convert(shdPlayerInfoInfo_.Position.AbbreviationAhJs).PackIntoBorder("#323232".ToBrush(), 3).WithPadding(4)
				);
				if (shdPlayerInfoInfo_.Winrate != null)
				{
					panel.AddChild(new TextBlock
					{
						Text = string.Format("{0}%", shdPlayerInfoInfo_.Winrate.Value.Rounded()),
						Foreground = Brushes.White,
						FontSize = 13
					}.AlignToCenter());
				}

                Border border = panel.PackIntoBorder("#323232".ToBrush(), 0.7).WithPadding(4);
				MovementBehavior.EnableMoving(border, ShowdownPositionViewMoved);

				border.ToolTip = shdPlayerInfoInfo_.AdditionalTooltip;

				// Here HideAfterLoaded is applied to the whole bordered panel returned by
				// SetProperties.
				return this.SetProperties(border)
				.HideAfterLoaded(8000);
			}
			return null;
		}


		private void ShowdownPositionViewMoved(object sender, MovedEventArgs e)
		{
			FrameworkElement rootViewElement = (FrameworkElement)sender;
			// Publishes only when there is a content size and a Grid parent. A drag that leaves
			// the parent is clamped, and the correction is added to the shared delta.
			if (viewState_.DisplayMode?.ScaledContentSize() is Rect hudFrameSize && rootViewElement.Parent is Grid)
			{
				Point absoluteAdj = MovementBehavior.NormalizePoint(hudFrameSize, e.Delta);
				if (MovementBehavior.IsOutsideParent(rootViewElement))
				{
					absoluteAdj = absoluteAdj.Shift(MovementBehavior.ClampToParent(rootViewElement, hudFrameSize));
				}

				ShowdownSeatViewMoved sts = EventAggregator.GetEvent<ShowdownSeatViewMoved>();

				sts.Publish(new ShowdownSeatMovedMessage
				{
					delta = absoluteAdj,
					SenderLogical = this
				});
			}
		}

		private void OnMovedBroadcast(ShowdownSeatMovedMessage msg)
		{
			// The sender is skipped, as are views with other position parameters and a view with
			// no root element yet.
			if (RootView != null && msg.SenderLogical != this && msg.SenderLogical.positionParams.Equals(positionParams))
			{
				if (viewState_.DisplayMode?.ScaledContentSize() is Rect hudFrameSize)
				{
					// Update value
					MovementBehavior.ApplyShift(RootView, hudFrameSize, msg.delta);
				}
			}
		}
	}
}
