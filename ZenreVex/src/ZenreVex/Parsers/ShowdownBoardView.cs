/*
 * Shows the board cards as a draggable HUD panel. Dragging one instance publishes the move as
 * fractions of the HUD frame. Every other instance with equal position parameters applies the same
 * shift, so matching board views move together.
 */
using static Common.MovingHelper;
using dalbeRel;
using App.Hud.Display;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Hud;
using System.Windows;
using System.Windows.Controls;
using Common;
using static Common.Workflow;
using Placeholders;

namespace ZenreVex.Parsers
{
	// === Вью, для отображения информации о комбинации карт в шоуадауне === //
	public class ShowdownBoardView : FrameworkElementLogical
	{
		private readonly HudElementPositionParams showdownBoardParams_;

		private Board _board;

	
		private readonly ViewState viewState_;

		public HudElementPositionParams PositionParams => showdownBoardParams_;


		public ShowdownBoardView(Board board, ViewState viewState, HudElementPositionParams positionParams)
		{
			showdownBoardParams_ = positionParams;
			_board = board;
			viewState_ = viewState;
			// Подписываемся на события перемещений
			EventAggregator.GetEvent<ShowdownBoardViewMoved>().Subscribe(OnMovedBroadcast);
		}

		public void OnBoardChanged(Board board)
		{
			// A null board is ignored and the previous one is kept. Otherwise RequiresUpdate asks
			// for the view to be rebuilt.
			if (board != null)
			{
				_board = board;
				RequiresUpdate = true;
			}
		}


		public override FrameworkElement GetRootView()
		{
			if (_board != null)
			{
				StackPanel stackPanel = CardsStringToViewConverter.Convert(_board.Abbreviation);
				stackPanel.HideAfterLoaded(8000).WithMargin(4, 2, 4, 2);
				Border b4 = stackPanel.PackIntoBorder("#323232".ToBrush(), 3); //"#323232"
				MovementBehavior.EnableMoving(b4, OnRootItemMoved);

				return SetProperties(b4);
			}
			// With no board yet, there is no view.
			return null;
		}



		private void OnRootItemMoved(object sender, MovedEventArgs e)
		{
			FrameworkElement rootViewElement = (FrameworkElement)sender;
			// Nothing is published unless the display mode yields a content size and the element
			// sits in a Grid. The clamp correction is added so that the other views land where
			// this one was pushed back to.
			if (viewState_.DisplayMode?.ScaledContentSize() is Rect hudFrameSize && rootViewElement.Parent is Grid)
			{
				Point absoluteAdj = MovementBehavior.NormalizePoint(hudFrameSize, e.Delta);
				if (MovementBehavior.IsOutsideParent(rootViewElement))
				{
					absoluteAdj = absoluteAdj.Shift(MovementBehavior.ClampToParent(rootViewElement, hudFrameSize));
				}
				EventAggregator.GetEvent<ShowdownBoardViewMoved>()
					.Publish(new ShowdownBoardMovedMessage { delta = absoluteAdj, SenderLogical = this });
			}
		}


		private void OnMovedBroadcast(ShowdownBoardMovedMessage frame)
		{
			// The sender is skipped because its own drag already moved it. Views without a root
			// element, or with other position parameters, ignore the move.
			if (RootView != null && frame.SenderLogical != this)
			{
				if (frame.SenderLogical.PositionParams.Equals(this.PositionParams))
				{
					if (viewState_.DisplayMode?.ScaledContentSize() is Rect hudFrameSize)
					{
						// Update value
						MovementBehavior.ApplyShift(RootView, hudFrameSize, frame.delta);
					}
				}
			}
		}
	}
}
